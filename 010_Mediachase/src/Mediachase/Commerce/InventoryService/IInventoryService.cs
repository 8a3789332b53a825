using System.Collections.Generic;

namespace Mediachase.Commerce.InventoryService
{
    /// <summary>
    /// Reads and changes the stock of catalog entries in warehouses.
    /// </summary>
    public interface IInventoryService
    {
        /// <summary>
        /// Gets the record of an entry in a warehouse, or null.
        /// </summary>
        InventoryRecord Get(string catalogEntryCode, string warehouseCode);

        /// <summary>
        /// Lists all records.
        /// </summary>
        IList<InventoryRecord> List();

        /// <summary>
        /// Gets the records of the given entries.
        /// </summary>
        IList<InventoryRecord> QueryByEntry(IEnumerable<string> catalogEntryCodes);

        /// <summary>
        /// Gets a page of the records of the given entries.
        /// </summary>
        IList<InventoryRecord> QueryByEntry(IEnumerable<string> catalogEntryCodes, int offset, int count, out int totalCount);

        /// <summary>
        /// Gets the records of the given warehouses.
        /// </summary>
        IList<InventoryRecord> QueryByWarehouse(IEnumerable<string> warehouseCodes);

        /// <summary>
        /// Gets a page of the records of the given warehouses.
        /// </summary>
        IList<InventoryRecord> QueryByWarehouse(IEnumerable<string> warehouseCodes, int offset, int count, out int totalCount);

        /// <summary>
        /// Gets the records matching any of the given partial keys.
        /// </summary>
        IList<InventoryRecord> QueryByPartialKey(IEnumerable<InventoryKey> partialKeys);

        /// <summary>
        /// Gets a page of the records matching any of the given partial keys.
        /// </summary>
        IList<InventoryRecord> QueryByPartialKey(IEnumerable<InventoryKey> partialKeys, int offset, int count, out int totalCount);

        /// <summary>
        /// Processes a request; its changes are kept only when every item succeeds.
        /// </summary>
        InventoryResponse Request(InventoryRequest request);

        /// <summary>
        /// Inserts or updates records.
        /// </summary>
        void Save(IEnumerable<InventoryRecord> records);

        /// <summary>
        /// Inserts records.
        /// </summary>
        void Insert(IEnumerable<InventoryRecord> records);

        /// <summary>
        /// Updates records.
        /// </summary>
        void Update(IEnumerable<InventoryRecord> records);

        /// <summary>
        /// Deletes the records matching the given keys.
        /// </summary>
        void Delete(IEnumerable<InventoryKey> inventoryKeys);

        /// <summary>
        /// Adjusts quantities of records.
        /// </summary>
        void Adjust(IEnumerable<InventoryChange> changes);

        /// <summary>
        /// Deletes the records of the given entries.
        /// </summary>
        void DeleteByEntry(IEnumerable<string> catalogEntryCodes);

        /// <summary>
        /// Deletes the records of the given warehouses.
        /// </summary>
        void DeleteByWarehouse(IEnumerable<string> warehouseCodes);

        /// <summary>
        /// Gets an instance that reads past the cache.
        /// </summary>
        IInventoryService GetCacheSkippingInstance();
    }
}
