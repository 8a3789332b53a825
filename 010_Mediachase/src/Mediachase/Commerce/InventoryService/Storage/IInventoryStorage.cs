/*
 * Declares internal storage for inventory records. Reads go by entry code, by full listing, or by
 * a partial key set with optional paging. Writes cover save, insert, update, delete by keys or
 * partial key set, and adjustments from change records. AsTransaction receives its work as a
 * delegate, and GetCacheSkippingInstance returns another storage of the same contract.
 */
using System;
using System.Collections.Generic;

namespace Mediachase.Commerce.InventoryService.Storage
{
    internal interface IInventoryStorage
    {
        void AsTransaction(Action action);
        IInventoryStorage GetCacheSkippingInstance();

        IList<InventoryRecord> GetInventory(string catalogEntryCode);
        IList<InventoryRecord> GetInventory(IEnumerable<string> catalogEntryCodes);

        IList<InventoryRecord> ListInventory();

        IList<InventoryRecord> QueryInventory(InventoryKeySet partialKeySet);
        /// <summary>
        /// Offset and count select one page of the matches, while the out parameter reports
        /// totalCount.
        /// </summary>
        IList<InventoryRecord> QueryInventoryPaged(InventoryKeySet partialKeySet, int offset, int count, out int totalCount);

        void SaveInventory(IEnumerable<InventoryRecord> inventory);
        void InsertInventory(IEnumerable<InventoryRecord> inventory);
        void UpdateInventory(IEnumerable<InventoryRecord> inventory);
        void DeleteInventory(InventoryKeySet partialKeySet);
        void DeleteInventory(IEnumerable<InventoryKey> inventoryKeys);

        void AdjustInventory(IEnumerable<InventoryChange> changes);
    }
}
