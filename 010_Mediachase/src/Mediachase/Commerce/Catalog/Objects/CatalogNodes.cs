using System;
using System.Xml.Serialization;

namespace Mediachase.Commerce.Catalog.Objects
{
	/// <summary>
	/// Contains sorting attributes for CatalogNode collection.
	/// </summary>
	[Serializable]
    [Obsolete("This class is no longer used, use content types instead. Will remain at least until February 2019.")]	
    public class CatalogNodes
	{
		/// <summary>
		/// Gets or sets the catalog node.
		/// </summary>
		/// <value>The catalog node.</value>
		[XmlElement("CatalogNode")]
		public CatalogNode[] CatalogNode
		{
			// XmlElement writes each node as a sibling CatalogNode element, with no element
			// wrapping the array.
			get;
			set;
		}
	}
}
