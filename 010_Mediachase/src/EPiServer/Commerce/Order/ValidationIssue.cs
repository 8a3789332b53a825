namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// The problems found when the line items of an order are validated, and what was done about each.
    /// </summary>
    public enum ValidationIssue
    {
        /// <summary>No problem.</summary>
        None = 0,
        /// <summary>The item was removed because its catalog is not available.</summary>
        RemovedDueToUnavailableCatalog,
        /// <summary>The item was removed because it is not available.</summary>
        RemovedDueToUnavailableItem,
        /// <summary>The item was removed because its code is missing.</summary>
        RemovedDueToCodeMissing,
        /// <summary>The item was removed because it is not available in the market.</summary>
        RemovedDueToNotAvailableInMarket,
        /// <summary>The item was removed because its warehouse is not active.</summary>
        RemovedDueToInactiveWarehouse,
        /// <summary>The item was removed because it has no inventory information.</summary>
        RemovedDueToMissingInventoryInformation,
        /// <summary>The item was removed because too little is in stock.</summary>
        RemovedDueToInsufficientQuantityInInventory,
        /// <summary>The item was removed because its maximum quantity is set wrongly.</summary>
        RemovedDueToInvalidMaxQuantitySetting,
        /// <summary>The item was removed because it has no valid price.</summary>
        RemovedDueToInvalidPrice,
        /// <summary>A gift was removed because too little is in stock.</summary>
        RemovedGiftDueToInsufficientQuantityInInventory,
        /// <summary>The quantity was raised to the minimum quantity.</summary>
        AdjustedQuantityByMinQuantity,
        /// <summary>The quantity was lowered to the maximum quantity.</summary>
        AdjustedQuantityByMaxQuantity,
        /// <summary>The quantity was lowered to the quantity in stock.</summary>
        AdjustedQuantityByAvailableQuantity,
        /// <summary>The quantity was lowered to the quantity that can be backordered.</summary>
        AdjustedQuantityByBackorderQuantity,
        /// <summary>The quantity was lowered to the quantity that can be preordered.</summary>
        AdjustedQuantityByPreorderQuantity,
        /// <summary>The placed price was changed to the current price.</summary>
        PlacedPricedChanged,
        /// <summary>The order cannot be processed because it has no order status.</summary>
        CannotProcessDueToMissingOrderStatus
    }
}
