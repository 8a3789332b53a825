using EPiServer.ServiceLocation;
using Mediachase.Commerce.InventoryService.Storage;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;

namespace Mediachase.Commerce.InventoryService.Compatibility
{
    /// <summary>
    /// This proxy exists to mimic the behaviors previously exposed by the InventoryService.
    /// </summary>
    [Obsolete("Use IInventoryService instead. Will remain at least until October 2017.")]
    [ServiceConfiguration(typeof(Mediachase.Commerce.Inventory.IWarehouseInventoryService), Lifecycle = ServiceInstanceScope.Singleton)]
    public class WarehouseInventoryProxy : CompatibilityProxyBase, Commerce.Inventory.IWarehouseInventoryService
    {
        private readonly IInventoryStorage _storage;
        private readonly Commerce.Inventory.IWarehouseRepository _warehouseRepository;
        /// <summary>
        /// Sentinel meaning "no date". Records store it when preorder is off, and RecordToInventory
        /// reads preorder as allowed only when the stored date is later than this.
        /// </summary>
        private static readonly DateTime _safeBeginningOfTime = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Initializes a new instance of the <see cref="WarehouseInventoryProxy"/> class.
        /// </summary>
        /// <param name="inventoryService">The inventory service.</param>
        /// <param name="warehouseRepository">The warehouse repository.</param>
        public WarehouseInventoryProxy(IInventoryService inventoryService, Commerce.Inventory.IWarehouseRepository warehouseRepository) 
            : this(inventoryService, warehouseRepository, DefaultAsTransaction) 
        {
        }

        internal WarehouseInventoryProxy(IInventoryService inventoryService, Commerce.Inventory.IWarehouseRepository warehouseRepository, Action<Action> asTransaction)
        {
             // All storage work in this proxy runs through the returned storage, whose
             // AsTransaction uses the supplied action to wrap work in a transaction.
             _storage = GetInventoryStorage(inventoryService, asTransaction);
            _warehouseRepository = warehouseRepository;
        }

        /// <summary>
        /// Gets the <see cref="Commerce.Inventory.WarehouseInventory"/> for an <see cref="Commerce.Catalog.CatalogKey"/> within a <see cref="Commerce.Inventory.Warehouse"/>.
        /// </summary>
        /// <param name="catalogKey">The catalog key that is associated with the inventory.</param>
        /// <param name="warehouse">The warehouse that houses the inventory.</param>
        /// <returns>The <see cref="Commerce.Inventory.WarehouseInventory"/> for the given <paramref name="catalogKey"/> within the given
        /// <paramref name="warehouse"/>. If there is no record of the inventory a null instance is returned.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="catalogKey"/> is null.</exception>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="warehouse"/> is null.</exception>
        public Commerce.Inventory.IWarehouseInventory Get(Commerce.Catalog.CatalogKey catalogKey, Commerce.Inventory.IWarehouse warehouse)
        {
            if (catalogKey == null)
            {
                throw new ArgumentNullException("catalogKey");
            }

            if (warehouse == null)
            {
                throw new ArgumentNullException("warehouse");
            }

            // Takes the first stored row whose warehouse code matches ignoring case. Returns null
            // when the entry has no row in that warehouse.
            var inventory = _storage.GetInventory(catalogKey.CatalogEntryCode)
                .FirstOrDefault(c => c.WarehouseCode.Equals(warehouse.Code, StringComparison.OrdinalIgnoreCase));

            return RecordToInventory(inventory);
        }

        /// <summary>
        /// Lists all the <see cref="Commerce.Inventory.WarehouseInventory"/> in the system.
        /// </summary>
        /// <returns>All <see cref="Commerce.Inventory.WarehouseInventory"/> in the system.</returns>
        public IEnumerable<Commerce.Inventory.IWarehouseInventory> ListAll()
        {
            var results = new List<Commerce.Inventory.IWarehouseInventory>();
            // Materialized inside a transaction, so the records are read within that transaction.
            // List() instead returns a lazy sequence that queries storage again each time it is
            // enumerated.
            _storage.AsTransaction(() => results.AddRange(RecordsToInventories(_storage.ListInventory())));
            return results;
        }

        /// <summary>
        /// Lists all the <see cref="Commerce.Inventory.WarehouseInventory"/> in the system.
        /// </summary>
        /// <returns>All <see cref="Commerce.Inventory.WarehouseInventory"/> in the system.</returns>
        public IEnumerable<Commerce.Inventory.IWarehouseInventory> List()
        {
            // Lazy: storage is read when the result is enumerated, not when this method returns.
            return RecordsToInventories(_storage.ListInventory());
        }

        /// <summary>
        /// Lists the <see cref="Commerce.Inventory.WarehouseInventory"/>s that apply to the given <paramref name="catalogKey"/>.
        /// </summary>
        /// <param name="catalogKey">The catalog key to filter by.</param>
        /// <returns>All <see cref="Commerce.Inventory.WarehouseInventory"/> for the given <paramref name="catalogKey"/>.</returns>
        /// <remarks>This behaves identically to <see cref="GetTotal(Commerce.Catalog.CatalogKey)"/> when there is only one warehouse.</remarks>
        public IEnumerable<Commerce.Inventory.IWarehouseInventory> List(Commerce.Catalog.CatalogKey catalogKey)
        {
            return QueryWorker(new[] { catalogKey }, null);
        }

        /// <summary>
        /// List the <see cref="Commerce.Inventory.WarehouseInventory"/> that apply to the given <paramref name="catalogKeys"/>.
        /// </summary>
        /// <param name="catalogKeys">The catalog keys to filter by.</param>
        /// <returns>All <see cref="Commerce.Inventory.WarehouseInventory"/> for the given <paramref name="catalogKeys"/>.</returns>
        /// <remarks>This behaves identically to <see cref="ListTotals(System.Collections.Generic.IEnumerable{Mediachase.Commerce.Catalog.CatalogKey})"/>
        /// when there is only one warehouse.</remarks>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="catalogKeys"/> is null.</exception>
        public IEnumerable<Commerce.Inventory.IWarehouseInventory> List(IEnumerable<Commerce.Catalog.CatalogKey> catalogKeys)
        {
            if (catalogKeys == null)
            {
                throw new ArgumentNullException("catalogKeys");
            }

            return QueryWorker(catalogKeys, null);
        }

        /// <summary>
        /// Lists the <see cref="Commerce.Inventory.WarehouseInventory"/>s that apply to the given <paramref name="warehouse"/>.
        /// </summary>
        /// <param name="warehouse">The warehouse to filter by.</param>
        /// <returns>All <see cref="Commerce.Inventory.WarehouseInventory"/> for the given <paramref name="warehouse"/>.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="warehouse"/> is null.</exception>
        public IEnumerable<Commerce.Inventory.IWarehouseInventory> List(Commerce.Inventory.IWarehouse warehouse)
        {
            return QueryWorker(null, new[] { warehouse });
        }

        /// <summary>
        /// Lists the <see cref="Commerce.Inventory.WarehouseInventory"/>s that apply to the given <paramref name="warehouses"/>.
        /// </summary>
        /// <param name="warehouses">The warehouse to filter by.</param>
        /// <returns>All <see cref="Commerce.Inventory.WarehouseInventory"/> for the given <paramref name="warehouses"/>.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="warehouses"/> is null.</exception>
        public IEnumerable<Commerce.Inventory.IWarehouseInventory> List(IEnumerable<Commerce.Inventory.IWarehouse> warehouses)
        {
            if (warehouses == null)
            {
                throw new ArgumentNullException("warehouses");
            }

            return QueryWorker(null, warehouses);
        }

        /// <summary>
        /// Lists the <see cref="Commerce.Inventory.WarehouseInventory"/>s that apply to the given <paramref name="catalogKeys"/>.
        /// </summary>
        /// <param name="catalogKeys">The catalog keys to filter by.</param>
        /// <param name="warehouse">The warehouse to filter by.</param>
        /// <returns>All <see cref="Commerce.Inventory.WarehouseInventory"/> for the given <paramref name="catalogKeys"/>.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="catalogKeys"/> is null.</exception>
        public IEnumerable<Commerce.Inventory.IWarehouseInventory> List(IEnumerable<Commerce.Catalog.CatalogKey> catalogKeys, Commerce.Inventory.IWarehouse warehouse)
        {
            if (catalogKeys == null)
            {
                throw new ArgumentNullException("catalogKeys");
            }

            return QueryWorker(catalogKeys, new[] { warehouse });
        }

        /// <summary>
        /// Lists the <see cref="Commerce.Inventory.WarehouseInventory"/>s that apply to the given <paramref name="catalogKey"/>.
        /// </summary>
        /// <param name="catalogKey">The catalog keys to filter by.</param>
        /// <param name="warehouses">The warehouses to filter by.</param>
        /// <returns>All <see cref="Commerce.Inventory.WarehouseInventory"/> for the given <paramref name="catalogKey"/>.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="warehouses"/> is null.</exception>
        public IEnumerable<Commerce.Inventory.IWarehouseInventory> List(Commerce.Catalog.CatalogKey catalogKey, IEnumerable<Commerce.Inventory.IWarehouse> warehouses)
        {
            if (warehouses == null)
            {
                throw new ArgumentNullException("warehouses");
            }

            return QueryWorker(new[] { catalogKey }, warehouses);
        }

        /// <summary>
        /// Lists the <see cref="Commerce.Inventory.WarehouseInventory"/>s that apply to the given <paramref name="catalogKeys"/>.
        /// </summary>
        /// <param name="catalogKeys">The catalog keys to filter by.</param>
        /// <param name="warehouses">The warehouses to filter by.</param>
        /// <returns>All <see cref="Commerce.Inventory.WarehouseInventory"/> for the given <paramref name="catalogKeys"/>.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="catalogKeys"/> is null.</exception>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="warehouses"/> is null.</exception>
        public IEnumerable<Commerce.Inventory.IWarehouseInventory> List(IEnumerable<Commerce.Catalog.CatalogKey> catalogKeys, IEnumerable<Commerce.Inventory.IWarehouse> warehouses)
        {
            if (catalogKeys == null)
            {
                throw new ArgumentNullException("catalogKeys");
            }

            if (warehouses == null)
            {
                throw new ArgumentNullException("warehouses");
            }

            return QueryWorker(catalogKeys, warehouses);
        }

        /// <summary>
        /// Gets the totals for the given <paramref name="catalogKey"/>.
        /// </summary>
        /// <param name="catalogKey">The catalog key to compute the totals of.</param>
        /// <returns>The totals for the given <paramref name="catalogKey"/>.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="catalogKey"/> is null.</exception>
        public Commerce.Inventory.IWarehouseInventory GetTotal(Commerce.Catalog.CatalogKey catalogKey)
        {
            // One total per catalog key. Returns null when the key has no inventory rows.
            return ListTotalsWorker(new[] { catalogKey }, null).SingleOrDefault();
        }

        /// <summary>
        /// Gets the totals for the given catalog key <paramref name="catalogKey"/> in the given <paramref name="warehouses"/>.
        /// </summary>
        /// <param name="catalogKey">The catalog key to compute the totals of.</param>
        /// <param name="warehouses">The warehouses to use to compute the totals.</param>
        /// <returns>The totals for the given <paramref name="catalogKey"/> in the given <paramref name="warehouses"/></returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="warehouses"/> is null.</exception>
        public Commerce.Inventory.IWarehouseInventory GetTotal(Commerce.Catalog.CatalogKey catalogKey, IEnumerable<Commerce.Inventory.IWarehouse> warehouses)
        {
            if (warehouses == null)
            {
                throw new ArgumentNullException("warehouses");
            }
            return ListTotalsWorker(new[] { catalogKey }, warehouses).SingleOrDefault();
        }

        /// <summary>
        /// Gets the totals for the given <paramref name="catalogKeys"/>.
        /// </summary>
        /// <param name="catalogKeys">The catalog keys to compute the totals of.</param>
        /// <returns>The totals for the given <paramref name="catalogKeys"/>.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="catalogKeys"/> is null.</exception>
        public IEnumerable<Commerce.Inventory.IWarehouseInventory> ListTotals(IEnumerable<Commerce.Catalog.CatalogKey> catalogKeys)
        {
            if (catalogKeys == null)
            {
                throw new ArgumentNullException("catalogKeys");
            }
            return ListTotalsWorker(catalogKeys, null);
        }

        /// <summary>
        /// Gets the totals for the given <paramref name="catalogKeys"/> in the given <paramref name="warehouses"/>.
        /// </summary>
        /// <param name="catalogKeys">The catalog keys to compute the totals of</param>
        /// <param name="warehouses">The warehouses to compute the totals in.</param>
        /// <returns>The totals for the given <paramref name="catalogKeys"/> in the given <paramref name="warehouses"/>.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="warehouses"/> is null.</exception>
        public IEnumerable<Commerce.Inventory.IWarehouseInventory> ListTotals(IEnumerable<Commerce.Catalog.CatalogKey> catalogKeys, IEnumerable<Commerce.Inventory.IWarehouse> warehouses)
        {
            if (catalogKeys == null)
            {
                throw new ArgumentNullException("catalogKeys");
            }

            if (warehouses == null)
            {
                throw new ArgumentNullException("warehouses");
            }

            return ListTotalsWorker(catalogKeys, warehouses);
        }

        /// <summary>
        /// Creates the provided inventory or updates the inventory of the provided item.
        /// </summary>
        /// <param name="inventory">The <see cref="Commerce.Inventory.WarehouseInventory"/> to save</param>
        public void Save(Commerce.Inventory.IWarehouseInventory inventory)
        {
            Save(new[] { inventory });
        }

        /// <summary>
        /// Creates the provided inventories or updates the given inventories.
        /// </summary>
        /// <param name="inventories">The <see cref="Commerce.Inventory.WarehouseInventory"/>s to save.</param>
        /// <exception cref="Commerce.InventoryService.InventoryConcurrencyException">Thrown if there is an error saving changes. The inner exception
        /// indicates the error that occurred</exception>
        public void Save(IEnumerable<Commerce.Inventory.IWarehouseInventory> inventories)
        {
            _storage.AsTransaction(() =>
            {
                // The default warehouse is looked up only if some item has no warehouse code, and
                // at most once per call. Not thread-safe, which is enough because the value is
                // used only inside this delegate.
                var defaultWarehouseCode = new Lazy<string>(() =>
                {
                    var defaultWarehouse = _warehouseRepository.GetDefaultWarehouse();
                    return defaultWarehouse == null ? null : defaultWarehouse.Code;
                }, false);

                // An item with a null warehouse code is replaced by a copy set to the default
                // warehouse, so the caller's object is not changed. Keys are built from the
                // resulting code, so cache lookup and save use the same warehouse.
                var converted = (from x in inventories
                                    let inventory = x.WarehouseCode == null ? new Commerce.Inventory.WarehouseInventory(x) { WarehouseCode = defaultWarehouseCode.Value } : x
                                    select new { InventoryObject = inventory, InventoryKey = new InventoryKey(inventory.CatalogKey.CatalogEntryCode, inventory.WarehouseCode) }).ToList();
                var cachedKeys = InventoryKeySet.ForInventoryKeys(converted.Select(x => x.InventoryKey));
                // Reads the current rows past the cache so each saved record keeps the stored
                // PurchaseAvailableUtc. That value has no counterpart on IWarehouseInventory and
                // would otherwise be lost on every save.
                var cachedCollection = _storage.GetCacheSkippingInstance().QueryInventory(cachedKeys).ToDictionary(x => x, x => x, InventoryKey.KeyComparer);
                var updatedRecords = new List<InventoryRecord>(converted.Count);

                foreach (var item in converted)
                {
                    InventoryRecord cachedRecord;
                    DateTime cachedPurchaseAvailableUtc;
                    if (cachedCollection.TryGetValue(item.InventoryKey, out cachedRecord))
                    {
                        cachedPurchaseAvailableUtc = cachedRecord.PurchaseAvailableUtc;
                    }
                    else
                    {
                        // A row not yet in storage gets the sentinel as its purchase-available
                        // time.
                        cachedPurchaseAvailableUtc = _safeBeginningOfTime;
                    }

                    updatedRecords.Add(InventoryToRecord(item.InventoryObject, cachedPurchaseAvailableUtc));
                }

                // All records go to storage in one call, inside the same transaction as the reads
                // above.
                _storage.SaveInventory(updatedRecords);
            });
        }

        /// <summary>
        /// Deletes the <see cref="Commerce.Inventory.WarehouseInventory"/> associated with the given catalog key within the given warehouse.
        /// </summary>
        /// <param name="catalogKey">The catalog key to delete the inventory of.</param>
        /// <param name="warehouse">The warehouse to delete the inventory from.</param>
        /// <remarks>If no matching record is found no changes are made.</remarks>
        public void Delete(Commerce.Catalog.CatalogKey catalogKey, Commerce.Inventory.IWarehouse warehouse)
        {
            DeleteWorker(new[] { catalogKey }, new[] { warehouse });
        }

        /// <summary>
        /// Deletes the <see cref="Commerce.Inventory.WarehouseInventory"/> associated with the given catalog key within all warehouses.
        /// </summary>
        /// <param name="catalogKey">The catalog key to delete the inventory of.</param>
        /// <remarks>If no matching record is found no changes are made.</remarks>
        public void Delete(Commerce.Catalog.CatalogKey catalogKey)
        {
            DeleteWorker(new[] { catalogKey }, null);
        }

        /// <summary>
        /// Deletes the <see cref="Commerce.Inventory.WarehouseInventory"/> associated with the given catalog keys within all warehouses.
        /// </summary>
        /// <param name="catalogKeys">The catalog keys to delete the inventory of.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="catalogKeys"/> is null.</exception>
        /// <remarks>If no matching record is found no changes are made.</remarks>
        public void Delete(IEnumerable<Commerce.Catalog.CatalogKey> catalogKeys)
        {
            if (catalogKeys == null)
            {
                throw new ArgumentNullException("catalogKeys");
            }

            DeleteWorker(catalogKeys, null);
        }

        /// <summary>
        /// Deletes the <see cref="Commerce.Inventory.WarehouseInventory"/> associated from warehouse within all catalog keys.
        /// </summary>
        /// <param name="warehouse">The warehouse to delete the inventory from.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="warehouse"/> is null.</exception>
        /// <remarks>If no matching record is found no changes are made.</remarks>
        public void Delete(Commerce.Inventory.IWarehouse warehouse)
        {
            if (warehouse == null)
            {
                throw new ArgumentNullException("warehouse");
            }

            DeleteWorker(null, new[] { warehouse });
        }

        /// <summary>
        /// Deletes the <see cref="Commerce.Inventory.WarehouseInventory"/> associated from warehouses within all catalog keys.
        /// </summary>
        /// <param name="warehouses">The warehouse to delete the inventory from.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="warehouses"/> is null.</exception>
        /// <remarks>If no matching record is found no changes are made.</remarks>
        public void Delete(IEnumerable<Commerce.Inventory.IWarehouse> warehouses)
        {
            if (warehouses == null)
            {
                throw new ArgumentNullException("warehouses");
            }

            DeleteWorker(null, warehouses);
        }

        /// <summary>
        /// Deletes the <see cref="Commerce.Inventory.WarehouseInventory"/> associated the given catalog keys within the given warehouse.
        /// </summary>
        /// <param name="catalogKeys">The catalog keys to delete the inventory of.</param>
        /// <param name="warehouse">The warehouse to delete the inventory from.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="catalogKeys"/> is null.</exception>
        /// <remarks>If no matching record is found no changes are made.</remarks>
        public void Delete(IEnumerable<Commerce.Catalog.CatalogKey> catalogKeys, Commerce.Inventory.IWarehouse warehouse)
        {
            if (catalogKeys == null)
            {
                throw new ArgumentNullException("catalogKeys");
            }

            DeleteWorker(catalogKeys, new[] { warehouse });
        }

        /// <summary>
        /// Deletes the <see cref="Commerce.Inventory.WarehouseInventory"/> associated the given catalog key within the given warehouses.
        /// </summary>
        /// <param name="catalogKey">The catalog key to delete the inventory of.</param>
        /// <param name="warehouses">The warehouses to delete the inventory from.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="warehouses"/> is null.</exception>
        /// <remarks>If no matching record is found no changes are made.</remarks>
        public void Delete(Commerce.Catalog.CatalogKey catalogKey, IEnumerable<Commerce.Inventory.IWarehouse> warehouses)
        {
            if (warehouses == null)
            {
                throw new ArgumentNullException("warehouses");
            }

            DeleteWorker(new[] { catalogKey }, warehouses);
        }

        /// <summary>
        /// Deletes the <see cref="Commerce.Inventory.WarehouseInventory"/> associated the given catalog keys within the given warehouses.
        /// </summary>
        /// <param name="catalogKeys">The catalog keys to delete the inventory of.</param>
        /// <param name="warehouses">The warehouses to delete the inventory from.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="catalogKeys"/> is null.</exception>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="warehouses"/> is null.</exception>
        /// <remarks>If no matching record is found no changes are made.</remarks>
        public void Delete(IEnumerable<Commerce.Catalog.CatalogKey> catalogKeys, IEnumerable<Commerce.Inventory.IWarehouse> warehouses)
        {
            if (catalogKeys == null)
            {
                throw new ArgumentNullException("catalogKeys");
            }

            if (warehouses == null)
            {
                throw new ArgumentNullException("warehouses");
            }

            DeleteWorker(catalogKeys, warehouses);
        }

        private IList<Commerce.Inventory.IWarehouseInventory> QueryWorker(
            IEnumerable<Commerce.Catalog.CatalogKey> catalogKeys,
            IEnumerable<Commerce.Inventory.IWarehouse> warehouses)
        {
            var results = new List<Commerce.Inventory.IWarehouseInventory>();
            InventoryKeySet keys;
            // When only one filter is given, storage is queried by that filter alone.
            if (warehouses == null || catalogKeys == null)
            {
                keys = warehouses == null ? GetKeySetsForCatalogKeys(catalogKeys) : GetKeySetsForWarehouses(warehouses);
                results.AddRange(RecordsToInventories(_storage.QueryInventory(keys)));
            }
            else
            {
                // When both filters are given, storage is queried by catalog entry code only.
                // Warehouses are then filtered in memory, ignoring case.
                keys = GetKeySetsForCatalogKeys(catalogKeys);
                var warehouseCodes = new HashSet<string>(
                    warehouses.Select(w => w.Code),
                    StringComparer.OrdinalIgnoreCase);
                var records = _storage.QueryInventory(keys).Where(record => warehouseCodes.Contains(record.WarehouseCode));
                results.AddRange(RecordsToInventories(records));
            }

            return results;
        }

        private IEnumerable<Commerce.Inventory.IWarehouseInventory> ListTotalsWorker(
            IEnumerable<Commerce.Catalog.CatalogKey> catalogKeys,
            IEnumerable<Commerce.Inventory.IWarehouse> warehouses)
        {
            // One summed inventory per distinct CatalogKey among the matching rows. Keys with no
            // rows produce no entry.
            return QueryWorker(catalogKeys, warehouses).GroupBy(x => x.CatalogKey).Select(SumInventories).ToList();
        }

        /// <summary>
        /// Returns the totals of the given inventory objects as a single instance.
        /// </summary>
        /// <param name="inventories">The inventories to sum.</param>
        /// <returns>An inventory object whose values are the sum of the parameter.</returns>
        internal static Commerce.Inventory.IWarehouseInventory SumInventories(IEnumerable<Commerce.Inventory.IWarehouseInventory> inventories)
        {
            // Stays null for an empty sequence. GroupBy never produces an empty group, so
            // ListTotalsWorker never passes one.
            Commerce.Inventory.WarehouseInventory retVal = null;

            foreach (var inventory in inventories)
            {
                // The first inventory seeds the total as a copy. Its warehouse code is cleared
                // because the total spans warehouses. With a single inventory its dates are
                // returned unchanged.
                if (retVal == null)
                {
                    retVal = new Commerce.Inventory.WarehouseInventory(inventory);
                    retVal.WarehouseCode = string.Empty;
                    continue;
                }

                // Quantities add up across warehouses, e.g. in-stock 5 and 7 give 12.
                retVal.BackorderQuantity += inventory.BackorderQuantity;
                retVal.InStockQuantity += inventory.InStockQuantity;
                retVal.PreorderQuantity += inventory.PreorderQuantity;
                retVal.ReorderMinQuantity += inventory.ReorderMinQuantity;
                retVal.ReservedQuantity += inventory.ReservedQuantity;
                // A flag is true in the total if any warehouse has it true.
                retVal.AllowBackorder = inventory.AllowBackorder ? inventory.AllowBackorder : retVal.AllowBackorder;
                retVal.AllowPreorder = inventory.AllowPreorder ? inventory.AllowPreorder : retVal.AllowPreorder;
                // Keeps the earliest date across warehouses, via GetAvailabilityDate.
                retVal.BackorderAvailabilityDate = GetAvailabilityDate(retVal.BackorderAvailabilityDate, inventory.BackorderAvailabilityDate);
                retVal.PreorderAvailabilityDate = GetAvailabilityDate(retVal.PreorderAvailabilityDate, inventory.PreorderAvailabilityDate);
            }

            return retVal;
        }

        /// <summary>
        /// In the event both dates have a value the earlier of the two is returned.
        /// </summary>
        private static DateTime? GetAvailabilityDate(DateTime? resultDate, DateTime? originalDate)
        {
            DateTime? workingDate = resultDate;
            // Compares only when both dates are present. If the running date is null, the result
            // stays null whatever the other date is.
            if (resultDate.HasValue && originalDate.HasValue)
            {
                workingDate = resultDate.Value.CompareTo(originalDate.Value) < 0 ? resultDate : originalDate;
            }

            // SqlDateTime.MinValue counts as "no date" and is returned as null. The 1900 sentinel
            // is not treated this way.
            if (workingDate.HasValue && workingDate != SqlDateTime.MinValue.Value)
            {
                return workingDate;
            }

            return null;
        }

        private void DeleteWorker(IEnumerable<Commerce.Catalog.CatalogKey> catalogKeys, IEnumerable<Commerce.Inventory.IWarehouse> warehouses)
        {
            InventoryKeySet keys;
            if (warehouses == null)
            {
                keys = GetKeySetsForCatalogKeys(catalogKeys);
            }
            else if (catalogKeys == null)
            {
                keys = GetKeySetsForWarehouses(warehouses);
            }
            else
            {
                // Deletes every combination of the given keys and warehouses, e.g. 2 catalog keys
                // and 3 warehouses give 6 keys.
                var cached = new List<InventoryKey>();
                foreach (var catalogKey in catalogKeys)
                {
                    foreach (var warehouse in warehouses)
                    {
                        cached.Add(new InventoryKey(catalogKey.CatalogEntryCode, warehouse.Code));
                    }
                }

                keys = InventoryKeySet.ForInventoryKeys(cached);
            }

            // Keys with no stored row are ignored by the delete, so nothing changes when nothing
            // matches.
            _storage.DeleteInventory(keys);
        }

        private InventoryKeySet GetKeySetsForCatalogKeys(IEnumerable<Commerce.Catalog.CatalogKey> catalogKeys)
        {
            return InventoryKeySet.ForCatalogEntryCodes(catalogKeys.EnsureNotNull("catalogKeys").Select(x => x.CatalogEntryCode));
        }

        private InventoryKeySet GetKeySetsForWarehouses(IEnumerable<Commerce.Inventory.IWarehouse> warehouses)
        {
            return InventoryKeySet.ForWarehouseCodes(warehouses.EnsureNotNull("warehouses").Select(x => x.Code));
        }

        private InventoryRecord InventoryToRecord(Commerce.Inventory.IWarehouseInventory source, DateTime purchaseAvailableUtc)
        {
            // The stored row for the same entry and warehouse (matched ignoring case) supplies the
            // requested quantities. IWarehouseInventory does not carry them, so a save keeps them;
            // a new row starts at 0.
            var current = _storage.GetInventory(source.CatalogKey.CatalogEntryCode).FirstOrDefault(i => i.WarehouseCode.Equals(source.WarehouseCode, StringComparison.OrdinalIgnoreCase));

            var code = source.CatalogKey.CatalogEntryCode;
            var warehouseCode = source.WarehouseCode;
            var isTracked = source.InventoryStatus == Commerce.Inventory.InventoryTrackingStatus.Enabled;
            // Stored purchase quantity is net of reservations, e.g. 10 in stock and 3 reserved
            // stores 7. RecordToInventory adds the reserved amount back, giving 10 and 3 again.
            var purchaseAvailable = source.InStockQuantity - source.ReservedQuantity;
            // A negative preorder quantity is stored as 0.
            var preorderAvailable = Math.Max(source.PreorderQuantity, 0);
            // When backorder is not allowed the quantity is stored as 0. Because reading back
            // derives AllowBackorder from quantity > 0, an allowed backorder of 0 reads back as
            // not allowed.
            var backorderAvailable = source.AllowBackorder ? Math.Max(source.BackorderQuantity, 0) : 0;

            var purchaseRequested = current != null ? current.PurchaseRequestedQuantity : 0;
            var preorderRequested = current != null ? current.PreorderRequestedQuantity : 0;
            var backorderRequested = current != null ? current.BackorderRequestedQuantity : 0;

            var purchaseAvailableUtcResult = purchaseAvailableUtc;
            // The preorder date is kept only when preorder is allowed. Otherwise the sentinel is
            // stored, which reads back as AllowPreorder false.
            var preorderAvailableUtc = source.AllowPreorder ? source.PreorderAvailabilityDate ?? _safeBeginningOfTime : _safeBeginningOfTime;
            // With no backorder date, backorders become available at the same time as regular
            // purchase.
            var backorderAvailableUtc = source.BackorderAvailabilityDate ?? purchaseAvailableUtc;

            var reserved = source.ReservedQuantity;
            var reorderMin = source.ReorderMinQuantity;

            return new InventoryRecord(code, warehouseCode, isTracked, purchaseAvailable, preorderAvailable, backorderAvailable, purchaseRequested, preorderRequested,
                                       backorderRequested, purchaseAvailableUtcResult, preorderAvailableUtc, backorderAvailableUtc, reserved, reorderMin);
        }

        private Commerce.Inventory.IWarehouseInventory RecordToInventory(InventoryRecord source)
        {
            // A missing record maps to null, which Get returns as-is.
            return source == null ? null : new Commerce.Inventory.WarehouseInventory
            {
                CatalogKey = new Commerce.Catalog.CatalogKey(source.CatalogEntryCode),
                WarehouseCode = source.WarehouseCode,
                InStockQuantity = source.PurchaseAvailableQuantity + source.AdditionalQuantity,
                ReservedQuantity = source.AdditionalQuantity,
                ReorderMinQuantity = source.ReorderMinQuantity,
                PreorderQuantity = source.PreorderAvailableQuantity,
                BackorderQuantity = source.BackorderAvailableQuantity,
                AllowBackorder = source.BackorderAvailableQuantity > 0,
                AllowPreorder = source.PreorderAvailableUtc > _safeBeginningOfTime,
                InventoryStatus = source.IsTracked ? Commerce.Inventory.InventoryTrackingStatus.Enabled : Commerce.Inventory.InventoryTrackingStatus.Disabled,
                PreorderAvailabilityDate = source.PreorderAvailableUtc,
                BackorderAvailabilityDate = source.BackorderAvailableUtc
            };
        }

        /// <summary>
        /// Lazy projection; conversion happens when the caller enumerates.
        /// </summary>
        private IEnumerable<Commerce.Inventory.IWarehouseInventory> RecordsToInventories(IEnumerable<InventoryRecord> source)
        {
            return source.Select(x => RecordToInventory(x));
        }
    }
}
