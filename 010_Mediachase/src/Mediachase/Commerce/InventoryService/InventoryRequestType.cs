namespace Mediachase.Commerce.InventoryService
{
    /// <summary>
    /// The kinds of inventory request item.
    /// </summary>
    public enum InventoryRequestType
    {
        /// <summary>
        /// Takes stock for a purchase, or preorder stock when purchase has not opened yet.
        /// </summary>
        Purchase,

        /// <summary>
        /// Preorder stock taken by a purchase request; names the operation in an operation key.
        /// </summary>
        Preorder,

        /// <summary>
        /// Takes backorder stock.
        /// </summary>
        Backorder,

        /// <summary>
        /// Undoes the operation named by the operation key.
        /// </summary>
        Cancel,

        /// <summary>
        /// Completes the operation named by the operation key.
        /// </summary>
        Complete,

        /// <summary>
        /// Allocates backordered stock; no processor of this assembly handles it.
        /// </summary>
        Allocate
    }
}
