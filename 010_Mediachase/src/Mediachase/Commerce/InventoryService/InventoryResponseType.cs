namespace Mediachase.Commerce.InventoryService
{
    /// <summary>
    /// The outcome of an inventory request item.
    /// </summary>
    public enum InventoryResponseType
    {
        /// <summary>The item succeeded.</summary>
        Success,

        /// <summary>The item is malformed.</summary>
        InvalidRequest,

        /// <summary>No inventory record matches the item.</summary>
        InventoryNotFound,

        /// <summary>The item names no warehouse and the entry has stock in several warehouses.</summary>
        MultipleWarehouseInventories,

        /// <summary>Inventory is not tracked for the item.</summary>
        ItemIsUntracked,

        /// <summary>The stock is not open on the request date.</summary>
        NotAvailableOnDate,

        /// <summary>There is not enough stock.</summary>
        NotEnough,

        /// <summary>The request type is not supported.</summary>
        NotSupported,

        /// <summary>The item would have succeeded, but another item of the request failed.</summary>
        OtherItemFailed
    }
}
