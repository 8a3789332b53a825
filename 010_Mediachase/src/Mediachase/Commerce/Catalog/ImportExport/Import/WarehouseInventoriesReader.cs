/*
 * Converts the WarehouseInventory children of an entry's XML into InventoryRecord objects for the
 * given entry code, reversing the layout CatalogExporter writes. The allow flags become dates:
 * without backorder the backorder date is DateTime.MaxValue, and without preorder the preorder
 * date is the fixed UTC sentinel that the exporter reads as preorder off. Purchasable quantity is
 * InStockQuantity minus ReservedQuantity, and the reserved amount is kept as AdditionalQuantity;
 * for example, 10 in stock and 2 reserved give 8 purchasable. InventoryStatus is parsed
 * case-insensitively, and only Enabled counts as tracked.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Mediachase.Commerce.InventoryService;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    // forced to be internal just for now
    internal class WarehouseInventoriesReader
    {
        /// <summary>
        /// An InventoryStatus that names no InventoryTrackingStatus member makes Enum.Parse throw,
        /// so one bad element fails the whole read.
        /// </summary>
        public virtual IList<InventoryRecord> Read(XElement xWarehouseInventories, CatalogKey catalogKey)
        {
            var records = new List<InventoryRecord>();
            foreach (var xWarehouseInventory in xWarehouseInventories.GetChildren("WarehouseInventory"))
            {
                var record = new InventoryRecord
                {
                    WarehouseCode = xWarehouseInventory.Get("WarehouseCode"),
                    CatalogEntryCode = catalogKey.CatalogEntryCode,
                    BackorderAvailableUtc = xWarehouseInventory.GetBoolOrDefault("AllowBackorder") ? xWarehouseInventory.GetDateTimeUtc("BackorderAvailabilityDate") : DateTime.MaxValue,
                    BackorderAvailableQuantity = xWarehouseInventory.GetDecimal("BackorderQuantity"),
                    IsTracked = (Inventory.InventoryTrackingStatus)Enum.Parse(typeof(Inventory.InventoryTrackingStatus), xWarehouseInventory.Get("InventoryStatus"), true) == Inventory.InventoryTrackingStatus.Enabled,
                    PreorderAvailableUtc = xWarehouseInventory.GetBool("AllowPreorder") ? xWarehouseInventory.GetDateTimeUtc("PreorderAvailabilityDate") : new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc),
                    PreorderAvailableQuantity = xWarehouseInventory.GetDecimal("PreorderQuantity"),
                    ReorderMinQuantity = xWarehouseInventory.GetDecimal("ReorderMinQuantity"),
                    AdditionalQuantity = xWarehouseInventory.GetDecimal("ReservedQuantity"),
                    PurchaseAvailableQuantity = xWarehouseInventory.GetDecimal("InStockQuantity") -
                                                xWarehouseInventory.GetDecimal("ReservedQuantity")
                };
                records.Add(record);
            }
            return records;
        }
    }
}
