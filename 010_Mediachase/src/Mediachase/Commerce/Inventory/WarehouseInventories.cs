using System;
using System.Collections.Generic;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Events;
using Mediachase.Commerce.Inventory;
using Newtonsoft.Json;

namespace Mediachase.Commerce.Inventory
{
    /// <summary>
    /// Represents an interface for classes that contain in inventory information of a concrete warehouse.
    /// </summary>
    [System.Obsolete("Use Mediachase.Commerce.InventoryService.InventoryRecord instead. Will remain until at least October 2017.")]
    public interface IWarehouseInventory
    {
        /// <summary>
        /// The catalog key of the item the inventory information belongs to. 
        /// </summary>
        CatalogKey CatalogKey { get; }

        /// <summary>
        /// The code of the warehouse.
        /// </summary>
        string WarehouseCode { get; }

        /// <summary>
        /// In-stock quantity available for sale.
        /// </summary>
        decimal InStockQuantity { get; }

        /// <summary>
        /// In-stock quantity allocated to shopping carts or orders.
        /// </summary>
        decimal ReservedQuantity { get; }

        /// <summary>
        /// Reorder minimum for this item in this warehouse. It is a decimal like the other
        /// quantities, so fractional amounts can be stored.
        /// </summary>
        decimal ReorderMinQuantity { get; }

        /// <summary>
        /// Preorder quantity available or in-hand.
        /// </summary>
        decimal PreorderQuantity { get; }

        /// <summary>
        /// Backorder quantity available or in-hand.
        /// </summary>
        decimal BackorderQuantity { get; }

        /// <summary>
        /// This flag is separate from BackorderQuantity and BackorderAvailabilityDate. A nonzero
        /// quantity does not by itself mean backorders are allowed.
        /// </summary>
        bool AllowBackorder { get; }

        /// <summary>
        /// This flag is separate from PreorderQuantity and PreorderAvailabilityDate, in the same
        /// way as AllowBackorder.
        /// </summary>
        bool AllowPreorder { get; }

        InventoryTrackingStatus InventoryStatus { get; }

        /// <summary>
        /// Null means no preorder availability date is set.
        /// </summary>
        DateTime? PreorderAvailabilityDate { get; }

        /// <summary>
        /// Null means no backorder availability date is set.
        /// </summary>
        DateTime? BackorderAvailabilityDate { get; }
    }

    /// <summary>
    /// Provides APIs for managing warehouse inventory information.
    /// </summary>
    [System.Obsolete("Use Mediachase.Commerce.InventoryService.IInventoryService instead. Will remain until at least October 2017.")]
    public interface IWarehouseInventoryService
    {
        /// <summary>
        /// Returns the inventory information for the given warehouse and catalog item.
        /// </summary>
        /// <param name="catalogKey">The key of the catalog item to return the inventory for.</param>
        /// <param name="warehouse">The warehouse that holds the item.</param>
        IWarehouseInventory Get(CatalogKey catalogKey, IWarehouse warehouse);

        /// <summary>
        /// Return the inventory information for all items and all warehouses.
        /// </summary>
        IEnumerable<IWarehouseInventory> ListAll();

        IEnumerable<IWarehouseInventory> List();

        /// <summary>
        /// These List overloads filter by one or more catalog keys, one or more warehouses, or
        /// both. An overload that takes a single key or warehouse narrows the result to that key or
        /// warehouse.
        /// </summary>
        IEnumerable<IWarehouseInventory> List(CatalogKey catalogKey);

        IEnumerable<IWarehouseInventory> List(IEnumerable<CatalogKey> catalogKeys);

        IEnumerable<IWarehouseInventory> List(IWarehouse warehouse);

        IEnumerable<IWarehouseInventory> List(IEnumerable<IWarehouse> warehouses);

        IEnumerable<IWarehouseInventory> List(IEnumerable<CatalogKey> catalogKey, IWarehouse warehouse);

        IEnumerable<IWarehouseInventory> List(CatalogKey catalogKey, IEnumerable<IWarehouse> warehouses);

        IEnumerable<IWarehouseInventory> List(IEnumerable<CatalogKey> catalogKey, IEnumerable<IWarehouse> warehouses);

        /// <summary>
        /// Returns a single record for the catalog key rather than one record per warehouse.
        /// </summary>
        IWarehouseInventory GetTotal(CatalogKey catalogKey);

        /// <summary>
        /// Same as GetTotal(catalogKey), but only the given warehouses are considered.
        /// </summary>
        IWarehouseInventory GetTotal(CatalogKey catalogKey, IEnumerable<IWarehouse> warehouses);

        IEnumerable<IWarehouseInventory> ListTotals(IEnumerable<CatalogKey> catalogKeys);

        IEnumerable<IWarehouseInventory> ListTotals(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IWarehouse> warehouses);

        /// <summary>
        /// Saves one record. The overload below takes a batch of records.
        /// </summary>
        void Save(IWarehouseInventory inventory);

        void Save(IEnumerable<IWarehouseInventory> inventories);

        /// <summary>
        /// The Delete overloads accept the same key and warehouse filters as the List overloads.
        /// </summary>
        void Delete(CatalogKey catalogKey, IWarehouse warehouse);

        void Delete(CatalogKey catalogKey);

        void Delete(IEnumerable<CatalogKey> catalogKeys);

        void Delete(IWarehouse warehouse);

        void Delete(IEnumerable<IWarehouse> warehouses);

        void Delete(IEnumerable<CatalogKey> catalogKeys, IWarehouse warehouse);

        void Delete(CatalogKey catalogKey, IEnumerable<IWarehouse> warehouses);

        void Delete(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IWarehouse> warehouses);
    }
}

namespace Mediachase.Commerce.Catalog.Objects
{
    /// <summary>
    /// Helper Class
    /// </summary>
    [Serializable]
    [Obsolete("Use Mediachase.Commerce.InventoryService.InventoryRecord instead. Will remain at least until October 2017")]
    public class WarehouseInventories
    {
        /// <summary>
        /// Gets or sets the warehouse inventory.
        /// </summary>
        /// <value>The warehouse inventory.</value>
        public IWarehouseInventory[] WarehouseInventory { get; set; }
    }
}
