using System;

namespace Mediachase.Commerce.Catalog.Objects
{
	/// <summary>
	/// Defines an Inventory object in the catalog.
	/// </summary>
    [Serializable]
    [Obsolete("Use WarehouseInventories instead. Will remain at least until November 2016.")]
    public class Inventory
	{
        /// <summary>
        /// Gets or sets the quantity on hand.
        /// </summary>
        /// <value>The quantity on hand.</value>
		public Decimal InStockQuantity { get; set; }

        /// <summary>
        /// Gets or sets the reserved quantity.
        /// </summary>
        /// <value>The reserved quantity.</value>
		public Decimal ReservedQuantity { get; set; }

        /// <summary>
        /// Gets or sets the minimum quantity before reorder.
        /// </summary>
        /// <value>The minimum quantity before reorder.</value>
		public Decimal ReorderMinQuantity { get; set; }

        /// <summary>
        /// Gets or sets the preorder quantity.
        /// </summary>
        /// <value>The preorder quantity.</value>
		public Decimal PreorderQuantity { get; set; }

        /// <summary>
        /// Gets or sets the backorder quantity.
        /// </summary>
        /// <value>The backorder quantity.</value>
		public Decimal BackorderQuantity { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether allow backorder.
        /// </summary>
        /// <value><c>true</c> if [allow backorder]; otherwise, <c>false</c>.</value>
		public bool AllowBackorder { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether allow preorder.
        /// </summary>
        /// <value><c>true</c> if [allow preorder]; otherwise, <c>false</c>.</value>
		public bool AllowPreorder { get; set; }

        /// <summary>
        /// Gets or sets the inventory status.
        /// </summary>
        /// <value>The inventory status.</value>
		public String InventoryStatus { get; set; }

        /// <summary>
        /// Gets or sets the preorder availability date.
        /// </summary>
        /// <value>The preorder availability date.</value>
		public DateTime PreorderAvailabilityDate { get; set; }

        /// <summary>
        /// Gets or sets the backorder availability date.
        /// </summary>
        /// <value>The backorder availability date.</value>
		public DateTime BackorderAvailabilityDate { get; set; }
	}
}
