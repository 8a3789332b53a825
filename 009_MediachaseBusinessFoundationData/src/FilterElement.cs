using System;
using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.Data
{
	/// <summary>
	/// Represents one filter condition of a query: a source (field or column), a comparison type and
	/// a value. Blocks (Or, And) and intervals hold their parts in <see cref="ChildElements"/>.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(OrBlockFilterElement))]
	[XmlInclude(typeof(AndBlockFilterElement))]
	[XmlInclude(typeof(IntervalFilterElement))]
	public class FilterElement
	{
		#region Fields
		private string _source = String.Empty;
		private FilterElementType _type = FilterElementType.Abstract;
		private object _value;
		private bool _valueIsTemplate;
		private Guid _uid = Guid.NewGuid();
		private FilterElementCollection _childElements;
		#endregion

		/// <summary>
		/// A shared instance with no source and no value; transformers compare against it by
		/// reference.
		/// </summary>
		public static readonly FilterElement Empty = new FilterElement();

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="FilterElement"/> class.
		/// </summary>
		public FilterElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FilterElement"/> class.
		/// </summary>
		/// <param name="source">The source (field or column name).</param>
		/// <param name="type">The comparison type.</param>
		/// <param name="value">The value.</param>
		public FilterElement(string source, FilterElementType type, object value)
		{
			_source = source;
			_type = type;
			_value = value;
		}
		#endregion

		#region Factory Methods
		/// <summary>
		/// Creates the filter source = value.
		/// </summary>
		public static FilterElement EqualElement(string source, object value)
		{
			return new FilterElement(source, FilterElementType.Equal, value);
		}

		/// <summary>
		/// Creates the filter source &lt;&gt; value.
		/// </summary>
		public static FilterElement NotEqualElement(string source, object value)
		{
			return new FilterElement(source, FilterElementType.NotEqual, value);
		}

		/// <summary>
		/// Creates the filter source IS NULL.
		/// </summary>
		public static FilterElement IsNullElement(string source)
		{
			return new FilterElement(source, FilterElementType.IsNull, null);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the unique id of the element; filters in a view are found and removed by it.
		/// </summary>
		public Guid Uid
		{
			get { return _uid; }
			set { _uid = value; }
		}

		/// <summary>
		/// Gets or sets the source (field or column name).
		/// </summary>
		public string Source
		{
			get { return _source; }
			set { _source = value; }
		}

		/// <summary>
		/// Gets or sets the comparison type.
		/// </summary>
		public FilterElementType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		public object Value
		{
			get { return _value; }
			set { _value = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the value is a template (e.g. "{DateTime:Today}")
		/// that is resolved when the filter is applied.
		/// </summary>
		public bool ValueIsTemplate
		{
			get { return _valueIsTemplate; }
			set { _valueIsTemplate = value; }
		}

		/// <summary>
		/// Gets the child elements. The list is created on first use.
		/// </summary>
		public virtual FilterElementCollection ChildElements
		{
			get
			{
				if (_childElements == null)
					_childElements = new FilterElementCollection();
				return _childElements;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance has child elements.
		/// </summary>
		[XmlIgnore]
		public bool HasChildElements
		{
			get { return this.ChildElements.Count > 0; }
		}
		#endregion

		/// <summary>
		/// Returns the source, the type and the value, e.g. "Title Equal abc".
		/// </summary>
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} {2}", this.Source, this.Type, this.Value);
		}
	}
}
