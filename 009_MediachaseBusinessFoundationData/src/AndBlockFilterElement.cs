using System;
using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.Data
{
	/// <summary>
	/// Filter element block that internally surounded with AND condition.
	/// </summary>
	[Serializable]
	public sealed class AndBlockFilterElement : FilterElement
	{
		private FilterElementCollection _filters = new FilterElementCollection();

		public AndBlockFilterElement()
			: base(String.Empty, FilterElementType.AndBlock, null)
		{
		}

		public AndBlockFilterElement(params FilterElement[] filters)
			: this()
		{
			foreach (FilterElement fe in filters)
			{
				ChildElements.Add(fe);
			}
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
