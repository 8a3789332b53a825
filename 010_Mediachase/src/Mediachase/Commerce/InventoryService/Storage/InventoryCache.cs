/*
 * Wraps an inventory storage with caching. Reads hand a cache key and a loader lambda, which calls
 * the wrapped storage, to base-class helpers. Every write runs the wrapped storage's operation and
 * then invalidates the master cache keys derived from its input, both inside the wrapped storage's
 * transaction. Each public instance also owns a second instance built with SkipCacheOnRead set,
 * returned by GetCacheSkippingInstance, which shares the same storage and cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EPiServer.Framework.Cache;
using Mediachase.Commerce.Catalog;

namespace Mediachase.Commerce.InventoryService.Storage
{
    /// <inheritdoc>
    internal class InventoryCache : InventoryServiceCacheBase, IInventoryStorage
    {
        private readonly IInventoryStorage _storage;
        /// <summary>
        /// Holds either this instance, when it was itself built to skip cache on read, or a
        /// companion built with that flag; it is set in every constructor run.
        /// </summary>
        private readonly IInventoryStorage _cacheSkippingInstance;
        /// <inheritdoc />
        public InventoryCache(IInventoryStorage storage, ISynchronizedObjectInstanceCache cache, CatalogOptions catalogOptions) 
            : this(storage, cache, false, catalogOptions)
        {
        }

        private InventoryCache(IInventoryStorage storage, ISynchronizedObjectInstanceCache cache, bool skipCacheOnRead, CatalogOptions catalogOptions) 
            : base(cache, catalogOptions)
        {
            _storage = storage;
            SkipCacheOnRead = skipCacheOnRead;
            // The companion is built with skipCacheOnRead true, so its own field points back at
            // itself and the constructor recursion stops after one level.
            _cacheSkippingInstance =
                skipCacheOnRead ? this : new InventoryCache(storage, cache, true, catalogOptions);
        }

        /// <inheritdoc />
        public void AsTransaction(Action action)
        {
            // Transactions are delegated wholesale to the wrapped storage; this class adds no
            // transaction state of its own.
            _storage.AsTransaction(action);
        }

        /// <inheritdoc />
        public IInventoryStorage GetCacheSkippingInstance()
        {
            return _cacheSkippingInstance;
        }
        /// <inheritdoc />
        public IList<InventoryRecord> GetInventory(IEnumerable<string> catalogEntryCodes)
        {
            return LoadInventory(catalogEntryCodes, entryCodes => _storage.GetInventory(entryCodes));
        }

        /// <inheritdoc />
        public IList<InventoryRecord> GetInventory(string catalogEntryCode)
        {
            // The single code goes through the batch overload so both overloads share one loading
            // path.
            return GetInventory(new [] { catalogEntryCode });
        }

        
        /// <inheritdoc />
        public IList<InventoryRecord> ListInventory()
        {
            return ReadThrough(() => GetReadOnlyList(_storage.ListInventory()), _allInventoryKey);
        }

        /// <inheritdoc />
        public IList<InventoryRecord> QueryInventory(InventoryKeySet partialKeySet)
        {
           return ReadThrough(() => GetReadOnlyList(_storage.QueryInventory(partialKeySet)), 
               CreateCacheKey(partialKeySet));
        }

        /// <inheritdoc />
        public IList<InventoryRecord> QueryInventoryPaged(InventoryKeySet partialKeySet, int offset, int count,
            out int totalCount)
        {
            // ReadThrough yields a single value, so the page and its total count are bundled
            // together, and whatever comes back for this key still carries the total captured when
            // the loader ran. The key is built from the key set, offset and count, so each page
            // gets its own key.
            var wrapper = ReadThrough(
                () => new PagedResult<IList<InventoryRecord>>(
                    GetReadOnlyList(_storage.QueryInventoryPaged(partialKeySet, offset, count, out var realTotalCount)),
                    realTotalCount),
                CreateCacheKey(partialKeySet, offset, count));

            totalCount = wrapper.TotalCount;
            return wrapper.Result;
        }

        /// <inheritdoc />
        public void SaveInventory(IEnumerable<InventoryRecord> inventory)
        {
            AsTransaction(() =>
            {
                _storage.SaveInventory(inventory);
                // Invalidation follows the storage call within the same transaction action, so if
                // the save throws, no keys are invalidated.
                Invalidate(GetMasterCacheKeys(inventory));
            });
        }

        /// <inheritdoc />
        public void InsertInventory(IEnumerable<InventoryRecord> inventory)
        {
            AsTransaction(() =>
            {
                _storage.InsertInventory(inventory);
                Invalidate(GetMasterCacheKeys(inventory));
            });
        }

        /// <inheritdoc />
        public void UpdateInventory(IEnumerable<InventoryRecord> inventory)
        {
            AsTransaction(() =>
            {
                _storage.UpdateInventory(inventory);
                Invalidate(GetMasterCacheKeys(inventory));
            });
        }

        /// <inheritdoc />
        public void DeleteInventory(InventoryKeySet partialKeySet)
        {
            AsTransaction(() =>
            {
                _storage.DeleteInventory(partialKeySet);
                // Keys to invalidate come from the partial key set itself, not from the deleted
                // records.
                Invalidate(GetMasterCacheKeys(partialKeySet));
            });
        }

        /// <inheritdoc />
        public void DeleteInventory(IEnumerable<InventoryKey> inventoryKeys)
        {
            AsTransaction(() =>
            {
                _storage.DeleteInventory(inventoryKeys);
                Invalidate(GetMasterCacheKeys(inventoryKeys));
            });
        }

        /// <inheritdoc />
        public void AdjustInventory(IEnumerable<InventoryChange> changes)
        {
            AsTransaction(() =>
            {
                _storage.AdjustInventory(changes);
                // Keys to invalidate are derived from the change list passed in.
                Invalidate(GetMasterCacheKeys(changes));
            });
        }

        /// <summary>
        /// Immutable pair that carries a page and its total count through ReadThrough.
        /// </summary>
        private class PagedResult<T>
        {
            public T Result { get; }

            public int TotalCount { get; }

            public PagedResult(T result, int totalCount)
            {
                Result = result;
                TotalCount = totalCount;
            }
        }
    }
}
