using System;
using Mediachase.Commerce.Catalog;

namespace Mediachase.Commerce.Inventory
{
    /// <summary>
    /// A warehouse inventory that cannot be changed once built.
    /// </summary>
    [Serializable]
    public class ReadOnlyWarehouseInventory : IWarehouseInventory
    {
        /// <summary>
        /// Gets the catalog entry.
        /// </summary>
        public CatalogKey CatalogKey { get; }

        /// <summary>
        /// Gets the warehouse code.
        /// </summary>
        public string WarehouseCode { get; }

        /// <summary>
        /// Gets the quantity in stock.
        /// </summary>
        public decimal InStockQuantity { get; }

        /// <summary>
        /// Gets the reserved quantity.
        /// </summary>
        public decimal ReservedQuantity { get; }

        /// <summary>
        /// Gets the quantity below which stock should be reordered.
        /// </summary>
        public decimal ReorderMinQuantity { get; }

        /// <summary>
        /// Gets the quantity that can be preordered.
        /// </summary>
        public decimal PreorderQuantity { get; }

        /// <summary>
        /// Gets the quantity that can be backordered.
        /// </summary>
        public decimal BackorderQuantity { get; }

        /// <summary>
        /// Gets whether backorders are allowed.
        /// </summary>
        public bool AllowBackorder { get; }

        /// <summary>
        /// Gets whether preorders are allowed.
        /// </summary>
        public bool AllowPreorder { get; }

        /// <summary>
        /// Gets whether inventory is tracked.
        /// </summary>
        public InventoryTrackingStatus InventoryStatus { get; }

        /// <summary>
        /// Gets when preorders open.
        /// </summary>
        public DateTime? PreorderAvailabilityDate { get; }

        /// <summary>
        /// Gets when backorders open.
        /// </summary>
        public DateTime? BackorderAvailabilityDate { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadOnlyWarehouseInventory" /> class.
        /// </summary>
        public ReadOnlyWarehouseInventory(CatalogKey catalogKey, string warehouseCode, decimal inStockQuantity, decimal reservedQuantity, decimal reorderMinQuantity, decimal preorderQuantity, decimal backorderQuantity, bool allowBackorder, bool allowPreorder, InventoryTrackingStatus inventoryStatus, DateTime? preorderAvailabilityDate, DateTime? backorderAvailabilityDate)
        {
            CatalogKey = catalogKey;
            WarehouseCode = warehouseCode;
            InStockQuantity = inStockQuantity;
            ReservedQuantity = reservedQuantity;
            ReorderMinQuantity = reorderMinQuantity;
            PreorderQuantity = preorderQuantity;
            BackorderQuantity = backorderQuantity;
            AllowBackorder = allowBackorder;
            AllowPreorder = allowPreorder;
            InventoryStatus = inventoryStatus;
            PreorderAvailabilityDate = preorderAvailabilityDate;
            BackorderAvailabilityDate = backorderAvailabilityDate;
        }
    }
}
