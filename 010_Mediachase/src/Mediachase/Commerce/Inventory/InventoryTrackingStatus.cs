namespace Mediachase.Commerce.Inventory
{
    /// <summary>
    /// Whether inventory is tracked for an item.
    /// </summary>
    public enum InventoryTrackingStatus
    {
        /// <summary>
        /// Inventory tracking is turned off for the item.
        /// </summary>
        Disabled,

        /// <summary>
        /// Inventory is tracked for the item.
        /// </summary>
        Enabled,

        /// <summary>
        /// The item has no inventory to track.
        /// </summary>
        NotTracked
    }
}
