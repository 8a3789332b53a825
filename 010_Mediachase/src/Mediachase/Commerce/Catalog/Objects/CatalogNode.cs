using System;

namespace Mediachase.Commerce.Catalog.Objects
{
	/// <summary>
	/// A catalog node of the object model.
	/// </summary>
	[Serializable]
    [Obsolete("This class is no longer used, use content types instead. Will remain at least until February 2019.")]
	public class CatalogNode
	{
		/// <summary>
		/// Gets or sets the code of the node.
		/// </summary>
		public string ID { get; set; }

		/// <summary>
		/// Gets or sets the id of the node.
		/// </summary>
		public int CatalogNodeId { get; set; }

		/// <summary>
		/// Gets or sets the id of the catalog.
		/// </summary>
		public int CatalogId { get; set; }

		/// <summary>
		/// Gets or sets the id of the parent node; 0 for a node at the top of the catalog.
		/// </summary>
		public int ParentNodeId { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets whether the node is active.
		/// </summary>
		public bool IsActive { get; set; }

		/// <summary>
		/// Gets or sets the date from which the node is shown.
		/// </summary>
		public DateTime StartDate { get; set; }

		/// <summary>
		/// Gets or sets the date until which the node is shown.
		/// </summary>
		public DateTime EndDate { get; set; }
	}
}
