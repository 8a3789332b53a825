using System;
using Mediachase.Commerce.Catalog;

namespace Mediachase.Commerce.Inventory
{
    /// <summary>
    /// The stock of a catalog entry in a warehouse, as the warehouse inventory service reads and writes it.
    /// </summary>
    [Serializable]
    public class WarehouseInventory : IWarehouseInventory
    {
        /// <summary>
        /// Gets or sets the catalog entry.
        /// </summary>
        public CatalogKey CatalogKey { get; set; }

        /// <summary>
        /// Gets or sets the warehouse code.
        /// </summary>
        public string WarehouseCode { get; set; }

        /// <summary>
        /// Gets or sets the quantity in stock.
        /// </summary>
        public decimal InStockQuantity { get; set; }

        /// <summary>
        /// Gets or sets the reserved quantity.
        /// </summary>
        public decimal ReservedQuantity { get; set; }

        /// <summary>
        /// Gets or sets the quantity below which stock should be reordered.
        /// </summary>
        public decimal ReorderMinQuantity { get; set; }

        /// <summary>
        /// Gets or sets the quantity that can be preordered.
        /// </summary>
        public decimal PreorderQuantity { get; set; }

        /// <summary>
        /// Gets or sets the quantity that can be backordered.
        /// </summary>
        public decimal BackorderQuantity { get; set; }

        /// <summary>
        /// Gets or sets whether backorders are allowed.
        /// </summary>
        public bool AllowBackorder { get; set; }

        /// <summary>
        /// Gets or sets whether preorders are allowed.
        /// </summary>
        public bool AllowPreorder { get; set; }

        /// <summary>
        /// Gets or sets whether inventory is tracked.
        /// </summary>
        public InventoryTrackingStatus InventoryStatus { get; set; }

        /// <summary>
        /// Gets or sets when preorders open.
        /// </summary>
        public DateTime? PreorderAvailabilityDate { get; set; }

        /// <summary>
        /// Gets or sets when backorders open.
        /// </summary>
        public DateTime? BackorderAvailabilityDate { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="WarehouseInventory" /> class.
        /// </summary>
        public WarehouseInventory()
        {
        }

        /// <summary>
        /// Initializes a copy of another inventory.
        /// </summary>
        /// <param name="copyFrom">The inventory to copy. Cannot be null.</param>
        public WarehouseInventory(IWarehouseInventory copyFrom)
        {
            if (copyFrom == null)
            {
                throw new ArgumentNullException(nameof(copyFrom));
            }

            CatalogKey = copyFrom.CatalogKey;
            WarehouseCode = copyFrom.WarehouseCode;
            InStockQuantity = copyFrom.InStockQuantity;
            ReservedQuantity = copyFrom.ReservedQuantity;
            ReorderMinQuantity = copyFrom.ReorderMinQuantity;
            PreorderQuantity = copyFrom.PreorderQuantity;
            BackorderQuantity = copyFrom.BackorderQuantity;
            AllowBackorder = copyFrom.AllowBackorder;
            AllowPreorder = copyFrom.AllowPreorder;
            InventoryStatus = copyFrom.InventoryStatus;
            PreorderAvailabilityDate = copyFrom.PreorderAvailabilityDate;
            BackorderAvailabilityDate = copyFrom.BackorderAvailabilityDate;
        }
    }
}
