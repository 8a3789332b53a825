namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// The inventory figures of a line item's entry, as the line item last saw them.
    /// </summary>
    public interface ILineItemInventory
    {
        /// <summary>
        /// Gets or sets a value indicating whether the entry can be backordered or preordered.
        /// </summary>
        bool AllowBackordersAndPreorders { get; set; }

        /// <summary>
        /// Gets or sets the quantity in stock.
        /// </summary>
        decimal InStockQuantity { get; set; }

        /// <summary>
        /// Gets or sets the backorder quantity.
        /// </summary>
        decimal BackorderQuantity { get; set; }

        /// <summary>
        /// Gets or sets the preorder quantity.
        /// </summary>
        decimal PreorderQuantity { get; set; }

        /// <summary>
        /// Gets or sets the inventory status.
        /// </summary>
        int InventoryStatus { get; set; }

        /// <summary>
        /// Gets or sets the largest quantity a customer can order.
        /// </summary>
        decimal MaxQuantity { get; set; }

        /// <summary>
        /// Gets or sets the smallest quantity a customer can order.
        /// </summary>
        decimal MinQuantity { get; set; }
    }
}
