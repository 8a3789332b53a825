/*
 * Groups child filter elements into one OR block. It passes an empty name and the OrBlock type to
 * the base FilterElement and keeps its children in its own collection, which ChildElements
 * returns.
 */
using System;
using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.Data
{
	/// <summary>
	/// Filter element block that internally surounded with OR condition.
	/// </summary>
	[Serializable]
	public sealed class OrBlockFilterElement : FilterElement
	{
		private FilterElementCollection _filters = new FilterElementCollection();
		public OrBlockFilterElement()
			: base(String.Empty, FilterElementType.OrBlock, null)
		{
		}

		public OrBlockFilterElement(params FilterElement[] filters)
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
