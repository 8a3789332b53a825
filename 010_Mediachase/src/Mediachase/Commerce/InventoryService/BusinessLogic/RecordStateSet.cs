/*
 * Collects partial inventory keys, loads every matching record once from storage, and keeps each
 * record as a read-only original wrapped in a RecordState that lookups return. Callers first
 * register keys with IncludeRecordsFor, then call LoadRequestedRecords once, and only then use the
 * indexer, TryGetRecord, GetEntryRecords or enumeration. Loaded states are indexed two ways: by
 * key under InventoryKey.PartialKeyComparer, and by catalog entry code ignoring case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.InventoryService.BusinessLogic
{
    /// <summary>
    /// Stores original record states and provides ways for changing them.
    /// </summary>
    public class RecordStateSet : IEnumerable<RecordState>
    {
        private static readonly RecordState[] _noRecordStates = Enumerable.Empty<RecordState>().ToArray();

        /// <summary>
        /// Keys requested before loading; the set collapses duplicates under the partial-key
        /// comparer, so the same key requested twice is queried once.
        /// </summary>
        private readonly HashSet<InventoryKey> _requestedPartialKeys;
        private readonly Dictionary<InventoryKey, RecordState> _records;
        /// <summary>
        /// Groups the same RecordState instances by entry code for lookups that give no warehouse.
        /// </summary>
        private readonly Dictionary<string, List<RecordState>> _recordsByEntry;

        public RecordState this[InventoryKey key] => _records[key];

        public RecordStateSet()
        {
            _requestedPartialKeys = new HashSet<InventoryKey>(InventoryKey.PartialKeyComparer);
            _records = new Dictionary<InventoryKey, RecordState>(InventoryKey.PartialKeyComparer);
            _recordsByEntry = new Dictionary<string, List<RecordState>>(StringComparer.OrdinalIgnoreCase);
        }

        public void IncludeRecordsFor(string catalogEntryCode, string warehouseCode)
        {
            // A null warehouse code is stored as an empty string so the key is always built with a
            // non-null warehouse.
            var key = new InventoryKey(catalogEntryCode, warehouseCode ?? string.Empty);
            _requestedPartialKeys.Add(key);
        }

        public void LoadRequestedRecords(IInventoryService inventoryService)
        {
            // Reads through the cache-skipping instance, so the originals come from storage rather
            // than a cached copy.
            foreach (var record in inventoryService.GetCacheSkippingInstance().QueryByPartialKey(_requestedPartialKeys))
            {
                // Locks the loaded record before wrapping it, so the original state cannot be
                // changed afterwards.
                record.MakeReadOnly();
                var recordState = new RecordState(record);

                // The record itself serves as its key; Dictionary.Add throws if an equal key is
                // already present, so loading the same keys twice fails.
                _records.Add(record, recordState);

                if (!_recordsByEntry.TryGetValue(record.CatalogEntryCode, out var recordsForEntry))
                {
                    recordsForEntry = new List<RecordState>();
                    _recordsByEntry.Add(record.CatalogEntryCode, recordsForEntry);
                }

                recordsForEntry.Add(recordState);
            }
        }

        /// <summary>
        /// With no warehouse, succeeds only when the entry has exactly one record: two records give
        /// MultipleWarehouseInventories, none gives InventoryNotFound. With a warehouse, looks up
        /// the exact entry and warehouse pair.
        /// </summary>
        public InventoryResponseType TryGetRecord(string catalogEntryCode, string warehouseCode, out RecordState record)
        {
            InventoryResponseType ret;
            if (string.IsNullOrEmpty(warehouseCode))
            {
                var found = _recordsByEntry.TryGetValue(catalogEntryCode, out var recordsForEntry);
                if (found && recordsForEntry.Count == 1)
                {
                    ret = InventoryResponseType.Success;
                    record = recordsForEntry[0];
                }
                else
                {
                    ret = found && recordsForEntry.Count != 0 ? InventoryResponseType.MultipleWarehouseInventories : InventoryResponseType.InventoryNotFound;
                    record = null;
                }
            }
            else
            {
                var key = new InventoryKey(catalogEntryCode, warehouseCode);
                _records.TryGetValue(key, out record);
                ret = record != null ? InventoryResponseType.Success : InventoryResponseType.InventoryNotFound;
            }

            return ret;
        }

        public IList<RecordState> GetEntryRecords(string catalogEntryCode)
        {
            _recordsByEntry.TryGetValue(catalogEntryCode, out var recordList);
            // Returns the set's own list, not a copy; with no records it returns a shared empty
            // array, which is fixed-size as an IList.
            return recordList ?? (IList<RecordState>)_noRecordStates;
        }

        public IEnumerator<RecordState> GetEnumerator()
        {
            return _records.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
