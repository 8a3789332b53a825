using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.InventoryService.BusinessLogic;
using Mediachase.Commerce.InventoryService.Storage;
using Mediachase.Commerce.InventoryService.Storage.Internal;

namespace Mediachase.Commerce.InventoryService.Internal
{
    [ServiceConfiguration(typeof(IInventoryService), Lifecycle = ServiceInstanceScope.Singleton)]
    public class InventoryServiceProvider : IInventoryService
    {
        private readonly IInventoryStorage _storage;
        private readonly RequestProcessorFactory _processorFactory;
        private readonly IInventoryService _cacheSkippingInstance;

        /// <summary>
        /// Builds the default cached storage, taking the database and catalog options from the
        /// service locator instead of the constructor.
        /// </summary>
        public InventoryServiceProvider(RequestProcessorFactory processorFactory, ISynchronizedObjectInstanceCache cache)
            : this(
                new InventoryCache(ServiceLocator.Current.GetInstance<InventoryDatabase>(), cache, ServiceLocator.Current.GetInstance<CatalogOptions>())
                , processorFactory, false)
        {
        }
        internal InventoryServiceProvider(RequestProcessorFactory processorFactory, IInventoryStorage storage)
            : this(storage, processorFactory, false)
        {
        }

        private InventoryServiceProvider(IInventoryStorage storage, RequestProcessorFactory processorFactory, bool isCacheSkippingInstance)
        {
            _storage = storage;
            _processorFactory = processorFactory;
            // The cache-skipping instance points to itself, so repeated calls to
            // GetCacheSkippingInstance stop after one level instead of creating instances without
            // end.
            _cacheSkippingInstance = isCacheSkippingInstance ? this : new InventoryServiceProvider(storage.GetCacheSkippingInstance(), processorFactory, true);
        }

        #region IInventoryService members

        /// <summary>
        /// Returns an <see cref="InventoryRecord"/> for a specific entry and warehouse code, or <c>null</c>.
        /// </summary>
        public virtual InventoryRecord Get(string catalogEntryCode, string warehouseCode)
        {
            if (catalogEntryCode == null) throw new ArgumentNullException(nameof(catalogEntryCode));
            if (warehouseCode == null) throw new ArgumentNullException(nameof(warehouseCode));

            // SingleOrDefault throws if the entry has two records whose warehouse codes differ
            // only by case.
            return _storage.GetInventory(catalogEntryCode).SingleOrDefault(c => c.WarehouseCode.Equals(warehouseCode, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns a list containing all inventory records. Records in the returned list are marked as 
        /// <see cref="InventoryRecord.IsReadOnly">read-only</see>.
        /// </summary>
        public virtual IList<InventoryRecord> List()
        {
            return _storage.ListInventory();
        }

        /// <summary>
        /// Queries an <see cref="InventoryRecord"/> for a set of <paramref name="catalogEntryCodes"/>.
        /// </summary>
        public virtual IList<InventoryRecord> QueryByEntry(IEnumerable<string> catalogEntryCodes)
        {
            if (catalogEntryCodes == null)
                throw new ArgumentNullException("catalogEntryCodes cannot be null.");
            // A single null code rejects the whole query rather than being skipped.
            if (catalogEntryCodes.Any(c => null == c))
                throw new ArgumentNullException("catalogEntryCodes cannot contain null entry code.");
            // Do not query for empty strings as this is meaningless and causes confusion
            return _storage.GetInventory(catalogEntryCodes.Where(c => c != string.Empty));
        }

        ///<inheritdoc/>
        public virtual IList<InventoryRecord> QueryByEntry(IEnumerable<string> catalogEntryCodes, int offset, int count, out int totalCount)
        {
            EnsureValidPagingArguments(offset, count);

            // Paging is done in memory after loading every matching record; for example offset 10
            // and count 5 over 12 records returns 2 items with totalCount 12.
            var records = QueryByEntry(catalogEntryCodes);
            totalCount = records.Count;

            // An offset past the end gives an empty list, and a count of zero is allowed and also
            // gives an empty list.
            return records.Skip(offset).Take(count).ToList();
        }

        /// <summary>
        /// Queries an <see cref="InventoryRecord"/> for a set of <paramref name="warehouseCodes"/>s.
        /// </summary>
        public virtual IList<InventoryRecord> QueryByWarehouse(IEnumerable<string> warehouseCodes)
        {
            var keySet = InventoryKeySet.ForWarehouseCodes(warehouseCodes);
            return _storage.QueryInventory(keySet);
        }

        /// <inheritdoc />
        public virtual IList<InventoryRecord> QueryByWarehouse(IEnumerable<string> warehouseCodes, int offset, int count, out int totalCount)
        {
            EnsureValidPagingArguments(offset, count);

            var keySet = InventoryKeySet.ForWarehouseCodes(warehouseCodes);
            return _storage.QueryInventoryPaged(keySet, offset, count, out totalCount);
        }

        /// <summary>
        /// Queries an <see cref="InventoryRecord"/> for a set of partial <see cref="InventoryKey"/>s.
        /// </summary>
        public virtual IList<InventoryRecord> QueryByPartialKey(IEnumerable<InventoryKey> partialKeys)
        {
            var keySet = InventoryKeySet.ForPartialKeys(partialKeys);
            return _storage.QueryInventory(keySet);
        }

        ///<inheritdoc/>
        public virtual IList<InventoryRecord> QueryByPartialKey(IEnumerable<InventoryKey> partialKeys, int offset, int count, out int totalCount)
        {
            EnsureValidPagingArguments(offset, count);

            var keySet = InventoryKeySet.ForPartialKeys(partialKeys);
            return _storage.QueryInventoryPaged(keySet, offset, count, out totalCount);
        }

        /// <summary>
        /// Processes an inventory <paramref name="request"/> and returns the <see cref="InventoryResponse"/>.
        /// </summary>
        public virtual InventoryResponse Request(InventoryRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            var processor = _processorFactory.CreateProcessor(this, request);
            InventoryResponse response = null;
            // An invalid request never opens a transaction and gets a response built by the
            // processor without touching storage.
            if (processor.IsValid)
            {
                // Processing and adjusting share one transaction, so the records read during
                // processing are the ones the changes are applied to.
                _storage.AsTransaction(() =>
                    {
                        var result = processor.Process();
                        response = result.Response;

                        // Changes are written only when every item succeeded; a failed response
                        // leaves storage unchanged.
                        if (result.Response.IsSuccess && result.Changes != null)
                        {
                            _storage.AdjustInventory(result.Changes);
                        }
                    }
                );
            }
            else
            {
                response = processor.GetInvalidResponse();
            }

            // Stays null only if the transaction returns without running the action.
            return response;
        }

        /// <summary>
        /// Saves (insert or update) an inventory record. This can be used to create, update, and delete multiple records.
        /// </summary>
        public virtual void Save(IEnumerable<InventoryRecord> records)
        {
            _storage.SaveInventory(records.EnsureNotNull(nameof(records)));
        }

        /// <summary>
        /// Inserts records into the inventory database. Throws exception if any of the records have same key as existing record, and no records are then inserted.
        /// </summary>
        /// <param name="records"></param>
        public virtual void Insert(IEnumerable<InventoryRecord> records)
        {
            _storage.InsertInventory(records.EnsureNotNull(nameof(records)));
        }

        /// <summary>
        /// Updates records in the inventory database. Throws exception if any of the records don't have corresponding existing record, and no records are then updated.
        /// </summary>
        /// <param name="records"></param>
        public virtual void Update(IEnumerable<InventoryRecord> records)
        {
            _storage.UpdateInventory(records.EnsureNotNull(nameof(records)));
        }

        /// <summary>
        /// Deletes all inventory records matching at least one of the <paramref name="inventoryKeys"/>, and also deletes any matching reservations.
        /// </summary>
        /// <remarks>
        /// Records which do not exist (no matching inventory key) are ignored.
        /// </remarks>
        public virtual void Delete(IEnumerable<InventoryKey> inventoryKeys)
        {
            // Contains(null) walks the sequence once before storage sees it, so a lazily built
            // sequence is enumerated twice.
            if (inventoryKeys == null || inventoryKeys.Contains(null))
            {
                throw new ArgumentNullException(nameof(inventoryKeys));
            }
            _storage.DeleteInventory(inventoryKeys);
        }

        /// <summary>
        /// Adjusts quantities in one or more inventory records.
        /// </summary>
        public virtual void Adjust(IEnumerable<InventoryChange> changes)
        {
            _storage.AdjustInventory(changes.EnsureNotNull(nameof(changes)));
        }

        /// <summary>
        /// Deletes all inventory records with catalog entries matching any of the given <paramref name="catalogEntryCodes"/>, and also deletes any matching reservations.
        /// </summary>
        /// <remarks>
        /// Records which do not exist (no matching entry code) are ignored.
        /// </remarks>
        public virtual void DeleteByEntry(IEnumerable<string> catalogEntryCodes)
        {
            var keySet = InventoryKeySet.ForCatalogEntryCodes(catalogEntryCodes);
            _storage.DeleteInventory(keySet);
        }

        /// <summary>
        /// Deletes all inventory records with warehouses matching any of the given <paramref name="warehouseCodes"/>, and also deletes any matching reservations.
        /// </summary>
        /// <remarks>
        /// Records which do not exist (no matching warehouse code) are ignored.
        /// </remarks>
        public virtual void DeleteByWarehouse(IEnumerable<string> warehouseCodes)
        {
            var keySet = InventoryKeySet.ForWarehouseCodes(warehouseCodes);
            _storage.DeleteInventory(keySet);
        }

        /// <summary>
        /// Gets an instance which always operates directly against database without first attempting to read from a cache.
        /// </summary>
        /// <returns>Another instance of <see cref="IInventoryService"/>.</returns>
        /// <remarks>
        /// This instance will write to cache after operations which write to persistent storage.
        /// </remarks>
        public virtual IInventoryService GetCacheSkippingInstance()
        {
            return _cacheSkippingInstance;
        }

        #endregion

        /// <summary>
        /// Exposed so compatibility proxies can reach the storage directly instead of wrapping the
        /// service.
        /// </summary>
        internal IInventoryStorage GetStorage()
        {
            return _storage;
        }

        private void EnsureValidPagingArguments(int offset, int count)
        {
            // Both checks run before any query, so an invalid argument never reaches storage.
            if (offset < 0)
                throw new ArgumentException("Offset must be greater than or equal to zero.", nameof(offset));

            if (count < 0)
                throw new ArgumentException("Count must be greater than or equal to zero.", nameof(count));
        }
    }
}
