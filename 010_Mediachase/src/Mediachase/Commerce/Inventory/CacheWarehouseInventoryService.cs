/*
 * Wraps another IWarehouseInventoryService so that reads which take catalog keys are served from
 * the synchronized object instance cache. Each such read builds a key from its kind, its catalog
 * entry codes and its warehouse ids. On a hit it returns the cached container's item. On a miss it
 * runs the inner call and inserts the result. Every Save and Delete runs on the inner service and
 * then removes one master key, which all inserted entries depend on, so the whole cache is emptied
 * at once. Reads that take no catalog keys go straight to the inner service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;

namespace Mediachase.Commerce.Inventory
{
    [Obsolete("Use Mediachase.Commerce.InventoryService.IInventoryService instead. Will remain until at least October 2017.")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object", Justification = "Needed to for ObjectInstanceCache implementation")]
    public class CacheWarehouseInventoryService : IWarehouseInventoryService
    {
        /// <summary>
        /// Every entry this class inserts lists this key as a master dependency through the shared
        /// eviction policy, so removing this one key evicts all of them.
        /// </summary>
        protected const string MasterCacheKey = "EP:CacheWarehouseInventoryServiceMasterCacheKey";

        /// <summary>
        /// Get and List both use this prefix, so Get(key, warehouse) and List(new[] { key }, new[]
        /// { warehouse }) build the same cache key, and the two calls hold containers of different
        /// result types.
        /// </summary>
        private const string ListCacheConstant = "List";
        /// <summary>
        /// Shared by GetTotal and ListTotals: a single-key ListTotals and a GetTotal with the same
        /// key and warehouses build the same cache key.
        /// </summary>
        private const string ListTotalCacheConstant = "ListTotal";

        /// <summary>
        /// The cache is resolved from ServiceLocator.Current once, here, rather than on each call.
        /// </summary>
        public CacheWarehouseInventoryService(TimeSpan cacheInvalidationTimeSpan, IWarehouseInventoryService warehouseInventoryService)
            : this(cacheInvalidationTimeSpan, warehouseInventoryService, ServiceLocator.Current.GetInstance<ISynchronizedObjectInstanceCache>())
        {
        }

        public CacheWarehouseInventoryService(TimeSpan cacheInvalidationTimeSpan, IWarehouseInventoryService warehouseInventoryService, ISynchronizedObjectInstanceCache synchronizedObjectInstanceCache)
        {
            // Expiry is absolute, so an entry is dropped cacheInvalidationTimeSpan after insertion
            // however often it is read. The policy has no plain key dependencies, only the master
            // key. This one policy instance is passed to every Insert.
            WarehouseInventoryFactoryCachePolicy = new CacheEvictionPolicy(cacheInvalidationTimeSpan, CacheTimeoutType.Absolute, null, new[] { MasterCacheKey });
            SynchronizedObjectInstanceCache = synchronizedObjectInstanceCache;
            WarehouseInventoryService = warehouseInventoryService;
        }

        protected CacheEvictionPolicy WarehouseInventoryFactoryCachePolicy { get; private set; }

        protected IWarehouseInventoryService WarehouseInventoryService { get; private set; }

        protected ISynchronizedObjectInstanceCache SynchronizedObjectInstanceCache { get; private set; }

        /// <summary>
        /// Runs one inner Get through the cache under the "List" prefix. The four Execute methods
        /// below differ only in result type and prefix.
        /// </summary>
        protected virtual IWarehouseInventory ExecuteGet(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IWarehouse> warehouses, Func<IWarehouseInventory> action)
        {
            return ExecuteWithCache(
                catalogKeys,
                warehouses,
                action,
                ListCacheConstant);
        }

        protected virtual IEnumerable<IWarehouseInventory> ExecuteList(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IWarehouse> warehouses, Func<IEnumerable<IWarehouseInventory>> action)
        {
            return ExecuteWithCache(
                catalogKeys,
                warehouses,
                action,
                ListCacheConstant);
        }

        protected virtual IWarehouseInventory ExecuteGetTotal(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IWarehouse> warehouses, Func<IWarehouseInventory> action)
        {
            return ExecuteWithCache(
                catalogKeys,
                warehouses,
                action,
                ListTotalCacheConstant);
        }

        protected virtual IEnumerable<IWarehouseInventory> ExecuteListTotal(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IWarehouse> warehouses, Func<IEnumerable<IWarehouseInventory>> action)
        {
            return ExecuteWithCache(
                catalogKeys,
                warehouses,
                action,
                ListTotalCacheConstant);
        }

        /// <summary>
        /// The cached value is read with an "as" cast, so an entry holding a container of another
        /// result type under the same key counts as a miss: the inner call runs and its result
        /// replaces that entry. Lookup and insert are separate steps, so two callers that miss at
        /// the same moment both run the action.
        /// </summary>
        protected virtual TResult ExecuteWithCache<TResult>(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IWarehouse> warehouses, Func<TResult> action, string cacheConstant) where TResult : class
        {
            var cacheKey = GetCacheKey(catalogKeys, warehouses, cacheConstant);
            var itemContainer = SynchronizedObjectInstanceCache.Get(cacheKey) as CacheItemContainer<TResult>;
            if (itemContainer != null)
            {
                return itemContainer.Item;
            }

            // The result is wrapped so that a null from the inner service is still stored and
            // later returned as a hit instead of calling the service again. If action throws,
            // nothing is inserted and the exception reaches the caller.
            itemContainer = new CacheItemContainer<TResult>(action());
            SynchronizedObjectInstanceCache.Insert(cacheKey, itemContainer, WarehouseInventoryFactoryCachePolicy);
            return itemContainer.Item;
        }

        /// <summary>
        /// The write runs first and the cache is cleared only after it returns. If the action
        /// throws, the Remove is skipped and existing entries stay until they expire.
        /// </summary>
        protected virtual void ExecuteAndClearCache(Action action)
        {
            action();

            // The Master cache key is added to all inserted items to be able
            // to remove all entries just by removing the parent key.
            SynchronizedObjectInstanceCache.Remove(MasterCacheKey);
        }

        /// <summary>
        /// Only CatalogEntryCode is taken from each CatalogKey. Distinct keeps first-seen order, so
        /// inputs in a different order give different keys. For example, codes A, B, A with no
        /// warehouses under "List" give
        /// "EP:CacheWarehouseInventoryServiceList#CatalogKeyCodes:A;;B#WarehouseIds:". Both
        /// sequences are enumerated here.
        /// </summary>
        protected virtual string GetCacheKey(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IWarehouse> warehouses, string cacheConstant)
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                "EP:CacheWarehouseInventoryService{0}#CatalogKeyCodes:{1}#WarehouseIds:{2}",
                cacheConstant,
                string.Join(";;", catalogKeys.Select(x => x.CatalogEntryCode).Distinct()),
                string.Join(";;", warehouses.Select(x => x.WarehouseId).Distinct()));
        }

        /// <summary>
        /// Goes to the inner service on every call and neither reads nor writes the cache. The same
        /// holds for the three List overloads below that take no catalog keys.
        /// </summary>
        public virtual IEnumerable<IWarehouseInventory> ListAll()
        {
            return WarehouseInventoryService.ListAll();
        }

        public virtual IEnumerable<IWarehouseInventory> List()
        {
            return WarehouseInventoryService.List();
        }

        public virtual IEnumerable<IWarehouseInventory> List(IWarehouse warehouse)
        {
            return WarehouseInventoryService.List(warehouse);
        }

        public virtual IEnumerable<IWarehouseInventory> List(IEnumerable<IWarehouse> warehouses)
        {
            return WarehouseInventoryService.List(warehouses);
        }

        /// <summary>
        /// The lambda captures the arguments and is invoked only on a cache miss.
        /// </summary>
        public virtual IWarehouseInventory Get(CatalogKey catalogKey, IWarehouse warehouse)
        {
            return ExecuteGet(
                new[] { catalogKey },
                new[] { warehouse },
                () => WarehouseInventoryService.Get(catalogKey, warehouse));
        }

        /// <summary>
        /// An empty warehouse array stands for "no warehouse filter" in the key. That makes this
        /// key equal to List(new[] { catalogKey }) through the catalogKeys overload.
        /// </summary>
        public virtual IEnumerable<IWarehouseInventory> List(CatalogKey catalogKey)
        {
            return ExecuteList(
                new[] { catalogKey },
                new IWarehouse[0],
                () => WarehouseInventoryService.List(catalogKey));
        }

        /// <summary>
        /// catalogKeys is enumerated once for the key and again by the inner call on a miss, so a
        /// single-pass sequence reaches the inner service already consumed.
        /// </summary>
        public virtual IEnumerable<IWarehouseInventory> List(IEnumerable<CatalogKey> catalogKeys)
        {
            return ExecuteList(
                catalogKeys,
                new IWarehouse[0],
                () => WarehouseInventoryService.List(catalogKeys));
        }

        public virtual IEnumerable<IWarehouseInventory> List(IEnumerable<CatalogKey> catalogKeys, IWarehouse warehouse)
        {
            return ExecuteList(
                catalogKeys,
                new[] { warehouse },
                () => WarehouseInventoryService.List(catalogKeys, warehouse));
        }

        public virtual IEnumerable<IWarehouseInventory> List(CatalogKey catalogKey, IEnumerable<IWarehouse> warehouses)
        {
            return ExecuteList(
                new[] { catalogKey },
                warehouses,
                () => WarehouseInventoryService.List(catalogKey, warehouses));
        }

        public virtual IEnumerable<IWarehouseInventory> List(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IWarehouse> warehouses)
        {
            return ExecuteList(
                catalogKeys,
                warehouses,
                () => WarehouseInventoryService.List(catalogKeys, warehouses));
        }

        /// <summary>
        /// Builds the same key as GetTotal(catalogKey, warehouses) when warehouses is empty, so
        /// those two calls share one cached result.
        /// </summary>
        public virtual IWarehouseInventory GetTotal(CatalogKey catalogKey)
        {
            return ExecuteGetTotal(
                new[] { catalogKey },
                new IWarehouse[0],
                () => WarehouseInventoryService.GetTotal(catalogKey));
        }

        public virtual IWarehouseInventory GetTotal(CatalogKey catalogKey, IEnumerable<IWarehouse> warehouses)
        {
            return ExecuteGetTotal(
                new[] { catalogKey },
                warehouses,
                () => WarehouseInventoryService.GetTotal(catalogKey, warehouses));
        }

        /// <summary>
        /// A one-key catalogKeys here yields the same key as GetTotal for that key with no
        /// warehouses. The type check in ExecuteWithCache keeps one call from reading the other's
        /// container.
        /// </summary>
        public virtual IEnumerable<IWarehouseInventory> ListTotals(IEnumerable<CatalogKey> catalogKeys)
        {
            return ExecuteListTotal(
                catalogKeys,
                new IWarehouse[0],
                () => WarehouseInventoryService.ListTotals(catalogKeys));
        }

        public virtual IEnumerable<IWarehouseInventory> ListTotals(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IWarehouse> warehouses)
        {
            return ExecuteListTotal(
                catalogKeys,
                warehouses,
                () => WarehouseInventoryService.ListTotals(catalogKeys, warehouses));
        }

        /// <summary>
        /// Clears every cached result, not only the entries for this inventory's key or warehouse.
        /// Each Delete overload below does the same.
        /// </summary>
        public virtual void Save(IWarehouseInventory inventory)
        {
            ExecuteAndClearCache(() => WarehouseInventoryService.Save(inventory));
        }

        public virtual void Save(IEnumerable<IWarehouseInventory> inventories)
        {
            ExecuteAndClearCache(() => WarehouseInventoryService.Save(inventories));
        }

        public virtual void Delete(CatalogKey catalogKey, IWarehouse warehouse)
        {
            ExecuteAndClearCache(() => WarehouseInventoryService.Delete(catalogKey, warehouse));
        }

        public virtual void Delete(CatalogKey catalogKey)
        {
            ExecuteAndClearCache(() => WarehouseInventoryService.Delete(catalogKey));
        }

        public virtual void Delete(IEnumerable<CatalogKey> catalogKeys)
        {
            ExecuteAndClearCache(() => WarehouseInventoryService.Delete(catalogKeys));
        }

        public virtual void Delete(IWarehouse warehouse)
        {
            ExecuteAndClearCache(() => WarehouseInventoryService.Delete(warehouse));
        }

        public virtual void Delete(IEnumerable<IWarehouse> warehouses)
        {
            ExecuteAndClearCache(() => WarehouseInventoryService.Delete(warehouses));
        }

        public virtual void Delete(IEnumerable<CatalogKey> catalogKeys, IWarehouse warehouse)
        {
            ExecuteAndClearCache(() => WarehouseInventoryService.Delete(catalogKeys, warehouse));
        }

        public virtual void Delete(CatalogKey catalogKey, IEnumerable<IWarehouse> warehouses)
        {
            ExecuteAndClearCache(() => WarehouseInventoryService.Delete(catalogKey, warehouses));
        }

        public virtual void Delete(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IWarehouse> warehouses)
        {
            ExecuteAndClearCache(() => WarehouseInventoryService.Delete(catalogKeys, warehouses));
        }

        /// <summary>
        /// Holder placed in the cache in place of the raw result, so that null results can be
        /// cached and each result type is told apart by the cast.
        /// </summary>
        internal class CacheItemContainer<TItem> where TItem : class
        {
            public CacheItemContainer(TItem item)
            {
                Item = item;
            }

            public TItem Item { get; }
        }
    }
}
