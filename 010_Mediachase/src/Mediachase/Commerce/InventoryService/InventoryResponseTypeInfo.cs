namespace Mediachase.Commerce.InventoryService
{
    /// <summary>
    /// Tells which kind of stock a purchase-or-preorder request item took.
    /// </summary>
    public enum InventoryResponseTypeInfo
    {
        /// <summary>No further information.</summary>
        None,

        /// <summary>The item was handled as a purchase.</summary>
        Purchase,

        /// <summary>The item was handled as a preorder.</summary>
        Preorder
    }
}
