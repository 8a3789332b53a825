using System;
using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.Data
{
	/// <summary>
	/// Filter element for source BETWEEN start AND end. The bounds are the first and the second
	/// child elements.
	/// </summary>
	[Serializable]
	public sealed class IntervalFilterElement : FilterElement
	{
		private FilterElementCollection _filters = new FilterElementCollection();

		public IntervalFilterElement()
			: base(String.Empty, FilterElementType.Between, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IntervalFilterElement"/> class.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="startOfInterval">The start of interval.</param>
		/// <param name="endOfInterval">The end of interval.</param>
		public IntervalFilterElement(string source, object startOfInterval, object endOfInterval)
			: this(new FilterElement(source, FilterElementType.GreaterOrEqual, startOfInterval),
				new FilterElement(source, FilterElementType.LessOrEqual, endOfInterval))
		{
		}

		/// <summary>
		/// Initializes a new instance from the two bound elements; the source is taken from the start.
		/// </summary>
		public IntervalFilterElement(FilterElement start, FilterElement end)
			: this()
		{
			if (start == null)
				throw new ArgumentNullException("start");
			if (end == null)
				throw new ArgumentNullException("end");

			this.Source = start.Source;
			ChildElements.Add(start);
			ChildElements.Add(end);
		}

		/// <summary>
		/// Gets or sets the start of interval.
		/// </summary>
		[XmlIgnore]
		public object StartOfInterval
		{
			get { return ChildElements[0].Value; }
			set { ChildElements[0].Value = value; }
		}

		/// <summary>
		/// Gets or sets the end of interval.
		/// </summary>
		[XmlIgnore]
		public object EndOfInterval
		{
			get { return ChildElements[1].Value; }
			set { ChildElements[1].Value = value; }
		}

		#region FilterElement Overrides
		public override FilterElementCollection ChildElements
		{
			get
			{
				return _filters;
			}
		}
		#endregion
	}
}
