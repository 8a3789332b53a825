/*
 * Reads and writes warehouse definitions through Commerce stored procedures, and keeps them in a
 * shared object cache under three kinds of key: one per id, one per code and one for the whole
 * list. Every read looks in the cache first; on a miss it loads rows into a WarehouseDto, turns
 * each into a read-only Warehouse, and caches it. The code entry and the list entry depend on the
 * id entries, so removing one id key also evicts them. Save and Delete run their procedure inside
 * a TransactionScope and clear the cache only once it commits; Delete also removes that
 * warehouse's inventory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Mediachase.Commerce.Inventory.Database;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.InventoryService.Storage;
using Mediachase.Commerce.InventoryService.Storage.Internal;
using Mediachase.Commerce.Storage;
using Mediachase.Data.Provider;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Inventory.Internal
{
    /// <summary>
    /// Registered as transient, so each resolve gets a new instance; all cached state lives in the
    /// injected _cache, which the instances share.
    /// </summary>
    [ServiceConfiguration(typeof(IWarehouseRepository), Lifecycle = ServiceInstanceScope.Transient)]
    internal class WarehouseRepositoryDatabase : IWarehouseRepository
    {
        private readonly IConnectionStringHandler _connectionStringHandler;
        private readonly IInventoryService _inventoryService;
        /// <summary>
        /// Used only by Delete, to clear cached inventory after the warehouse's inventory rows are
        /// removed.
        /// </summary>
        private readonly InventoryServiceCacheBase _inventoryServiceCacheBase;
        private readonly ISynchronizedObjectInstanceCache _cache;

        private const string WarehouseListCacheKey = "EP:Commerce:WL";
        private const string WarehouseItemCachePrefix = "EP:Commerce:WI";

        public WarehouseRepositoryDatabase(IConnectionStringHandler connectionStringHandler, IInventoryService inventoryService,
            InventoryServiceCacheBase inventoryServiceCacheBase,
            ISynchronizedObjectInstanceCache cache)
        {
            _connectionStringHandler = connectionStringHandler;
            _inventoryService = inventoryService;
            _inventoryServiceCacheBase = inventoryServiceCacheBase;
            _cache = cache;
        }

        /// <summary>
        /// Builds the id key for a warehouse that is already known; a warehouse with no WarehouseId
        /// throws here rather than being cached under a key that has no id.
        /// </summary>
        private string CacheKey(IWarehouse warehouse)
        {
            if (!warehouse.WarehouseId.HasValue)
            {
                throw new InvalidOperationException("Cannot cache a warehouse definition without assigned id");
            }
            return CacheKey(warehouse.WarehouseId.Value);
        }

        private string CacheKey(int warehouseId)
        {
            // The invariant culture keeps the digits free of locale formatting, so warehouse 42
            // always maps to "EP:Commerce:WI:ID:42".
            return WarehouseItemCachePrefix + ":ID:" + warehouseId.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private string CacheKey(string warehouseCode)
        {
            // The code is used as given, so two codes that differ only in letter case get separate
            // entries.
            return WarehouseItemCachePrefix + ":CODE:" + warehouseCode;
        }

        /// <summary>
        /// Caches one warehouse under both its id key and its code key and returns the id key. A
        /// null warehouse caches nothing and returns null, so a lookup that finds no row leaves no
        /// entry and the next call asks the database again.
        /// </summary>
        private string StoreWarehouseInCache(IWarehouse warehouse, string idKey, string codeKey)
        {
            if (warehouse == null)
            {
                return null;
            }

            string idCacheKey = idKey ?? CacheKey(warehouse);
            // The id entry has no dependency; it is the key that other entries depend on.
            _cache.Insert(idCacheKey, warehouse, null);
            // The code entry depends on the id key, so Save and Delete can evict it through the id
            // key as well as directly.
            _cache.Insert(codeKey ?? CacheKey(warehouse.Code), warehouse, new CacheEvictionPolicy(new[] { idCacheKey }));
            return idCacheKey;
        }

        public IEnumerable<IWarehouse> List()
        {
            // A cached list is returned as the same instance every time, not as a copy.
            var cached = _cache.Get(WarehouseListCacheKey) as IList<IWarehouse>;
            if (cached != null)
            {
                return cached;
            }

            var list = new List<IWarehouse>();

            using (var dataSet = new WarehouseDto()) // Table appear at WarehouseDTO
            {
                var command = new DataCommand()
                {
                    ConnectionString = _connectionStringHandler.Commerce.ConnectionString,
                    CommandType = CommandType.StoredProcedure,
                    CommandText = "calretec_Warehouse_List",
                    TableMapping = DataHelper.MapTables(new[] { "Warehouse" }),
                    DataSet = dataSet
                };

                DataService.LoadDataSet(command);

                // Row order is whatever calretec_Warehouse_List returns; GetDefaultWarehouse
                // relies on it to break ties.
                list.AddRange(dataSet.Warehouse.Select(DeserializeWarehouse));
            }

            // An empty result is not cached, so with no warehouses every call goes to the
            // database.
            if (list.Count > 0)
            {
                var keys = new string[list.Count];
                for (var i = 0; i < list.Count; i++)
                {
                    // Passing null for both keys makes StoreWarehouseInCache derive them from each
                    // warehouse's own id and code.
                    keys[i] = StoreWarehouseInCache(list[i], null, null);
                }

                // The list depends on every id key. For example, with three warehouses it depends
                // on three keys, and evicting any one of them drops the list, so the next call
                // reloads all rows.
                _cache.Insert(WarehouseListCacheKey, list, new CacheEvictionPolicy(keys));
            }

            return list;
        }

        public IWarehouse Get(int warehouseId)
        {
            // The key is built before the lookup and reused when storing, so the loaded warehouse
            // is cached under exactly the key that missed.
            var idKey = CacheKey(warehouseId);
            var cached = _cache.Get(idKey) as IWarehouse;
            if (cached != null)
            {
                return cached;
            }

            IWarehouse warehouse;
            using (var dataSet = new WarehouseDto()) // Table appear at WarehouseDTO
            {
                var command = new DataCommand()
                {
                    ConnectionString = _connectionStringHandler.Commerce.ConnectionString,
                    CommandType = CommandType.StoredProcedure,
                    CommandText = "calretec_Warehouse_GetById",
                    TableMapping = DataHelper.MapTables(new[] { "Warehouse" }),
                    DataSet = dataSet
                };

                command.Parameters.Add(new DataParameter("WarehouseId", warehouseId));

                DataService.LoadDataSet(command);

                // A missing id gives an empty table and a null result, which is returned without
                // being cached.
                warehouse = dataSet.Warehouse.Select(DeserializeWarehouse).FirstOrDefault();
            }

            StoreWarehouseInCache(warehouse, idKey, null);

            return warehouse;
        }

        public IWarehouse Get(string warehouseCode)
        {
            var codeKey = CacheKey(warehouseCode);
            var cached = _cache.Get(codeKey) as IWarehouse;
            if (cached != null)
            {
                return cached;
            }

            IWarehouse warehouse;
            using (var dataSet = new WarehouseDto()) // Table appear at WarehouseDTO
            {
                var command = new DataCommand()
                {
                    ConnectionString = _connectionStringHandler.Commerce.ConnectionString,
                    CommandType = CommandType.StoredProcedure,
                    CommandText = "calretec_Warehouse_GetByCode",
                    TableMapping = DataHelper.MapTables(new[] { "Warehouse" }),
                    DataSet = dataSet
                };

                command.Parameters.Add(new DataParameter("Code", warehouseCode));

                DataService.LoadDataSet(command);

                warehouse = dataSet.Warehouse.Select(DeserializeWarehouse).FirstOrDefault();
            }

            // The code key that missed is reused here, and the id key is derived from the loaded
            // row.
            StoreWarehouseInCache(warehouse, null, codeKey);

            return warehouse;
        }

        /// <summary>
        /// Picks from the cached list, so it makes no database call when the list is cached.
        /// </summary>
        public IWarehouse GetDefaultWarehouse()
        {
            // Only active warehouses count; primary ones sort first (1 before 2), then by
            // FulfillmentPriorityOrder. For example, an inactive primary A, an active non-primary
            // B and an active primary C give C. With no active warehouse it returns null. Because
            // DeserializeWarehouse sets FulfillmentPriorityOrder to 0, listed warehouses tie on it
            // and keep their stored-procedure order, since LINQ ordering is stable.
            return
                List()
                .Where(w => w.IsActive)
                .OrderBy(w => w.IsPrimary ? 1 : 2)
                .ThenBy(w => w.FulfillmentPriorityOrder)
                .FirstOrDefault();
        }

        public void Save(IWarehouse warehouse)
        {
            if (warehouse == null)
            {
                throw new ArgumentNullException("warehouse");
            }
            // Checked up front because CreateWarehouseTable reads every contact field.
            if (warehouse.ContactInformation == null)
            {
                throw new ArgumentNullException("ContactInformation");
            }

            DataCommand command = new DataCommand
            {
                ConnectionString = _connectionStringHandler.Commerce.ConnectionString,
                CommandType = CommandType.StoredProcedure,
                CommandText = "calretec_Warehouse_Save"
            };

            // The warehouse is sent as a single-row table whose columns must match, by name and
            // order, what calretec_Warehouse_Save expects.
            command.Parameters.Add(new DataParameter("Warehouse", CreateWarehouseTable(warehouse)));

            // The procedure runs inside the scope so its write commits or rolls back together with
            // any enclosing transaction.
            using (var scope = new TransactionScope())
            {
                DataService.ExecuteNonExec(command);
                // Cache clearing is deferred until commit, so a write that rolls back leaves the
                // cache alone. If it ran earlier, a concurrent reader could reload the old row and
                // cache it again.
                TransactionScope.OnCommit(() =>
                {
                    // A warehouse with no id yet has no id entry to clear; only its code entry and
                    // the list are removed.
                    if (warehouse.WarehouseId.HasValue)
                    {
                        _cache.Remove(CacheKey(warehouse.WarehouseId.Value));
                    }
                    RemoveCache(warehouse.Code);
                });
                // Marks the scope as completed; without it the scope would not commit and the
                // OnCommit callback would not run.
                scope.Complete();
            }

        }

        public void Delete(int warehouseId)
        {
            // Read before deleting because the commit callback needs the warehouse's code after
            // its row is gone.
            var warehouse = Get(warehouseId);
            DataCommand command = new DataCommand
            {
                ConnectionString = _connectionStringHandler.Commerce.ConnectionString,
                CommandType = CommandType.StoredProcedure,
                CommandText = "calretec_Warehouse_Delete"
            };

            command.Parameters.Add(new DataParameter("WarehouseId", warehouseId));

            using (var scope = new TransactionScope())
            {
                DataService.ExecuteNonExec(command);
                // After commit, inventory stored under the warehouse's code is deleted and the
                // inventory cache is cleared, and then the id, code and list entries are evicted.
                TransactionScope.OnCommit(() =>
                {
                    _inventoryService.DeleteByWarehouse(new[] { warehouse.Code });
                    _inventoryServiceCacheBase.ClearInventoryCache();
                    _cache.Remove(CacheKey(warehouseId));
                    RemoveCache(warehouse.Code);
                });
                scope.Complete();
            }

        }

        #region private functions

        /// <summary>
        /// Also drops the list, so a changed or deleted warehouse no longer shows up in List or
        /// GetDefaultWarehouse.
        /// </summary>
        private void RemoveCache(string warehouseCode)
        {
            _cache.Remove(CacheKey(warehouseCode));
            _cache.Remove(WarehouseListCacheKey);
        }

        /// <summary>
        /// Builds a one-row table whose column order is the order of the Rows.Add values below;
        /// adding, removing or moving a column means changing both lists the same way.
        /// </summary>
        private object CreateWarehouseTable(IWarehouse warehouse)
        {
            DataTable dt = new DataTable();

            dt.Columns.AddRange(new[]  {
                new DataColumn("WarehouseId", typeof(int)),
                new DataColumn("Name", typeof(string)),
                new DataColumn("CreatorId", typeof(string)),
                new DataColumn("Created", typeof(DateTime)) { DateTimeMode = DataSetDateTime.Utc },
                new DataColumn("ModifierId", typeof(string)),
                new DataColumn("Modified", typeof(DateTime)) { DateTimeMode = DataSetDateTime.Utc },
                new DataColumn("IsActive", typeof(bool)),
                new DataColumn("IsPrimary", typeof(bool)),
                new DataColumn("SortOrder", typeof(int)),
                new DataColumn("Code", typeof(string)),
                new DataColumn("IsFulfillmentCenter", typeof(bool)),
                new DataColumn("IsPickupLocation", typeof(bool)),
                new DataColumn("IsDeliveryLocation", typeof(bool)),
                new DataColumn("FirstName", typeof(string)),
                new DataColumn("LastName", typeof(string)),
                new DataColumn("Organization", typeof(string)),
                new DataColumn("Line1", typeof(string)),
                new DataColumn("Line2", typeof(string)),
                new DataColumn("City", typeof(string)),
                new DataColumn("State", typeof(string)),
                new DataColumn("CountryCode", typeof(string)),
                new DataColumn("CountryName", typeof(string)),
                new DataColumn("PostalCode", typeof(string)),
                new DataColumn("RegionCode", typeof(string)),
                new DataColumn("RegionName", typeof(string)),
                new DataColumn("DaytimePhoneNumber", typeof(string)),
                new DataColumn("EveningPhoneNumber", typeof(string)),
                new DataColumn("FaxNumber", typeof(string)),
                new DataColumn("Email", typeof(string))
            });

            // Contact fields that are null or empty are sent as DBNull, so an empty string is
            // stored as NULL. Other string fields are passed as they are.
            dt.Rows.Add (
                warehouse.WarehouseId,
                warehouse.Name,
                warehouse.CreatorId,
                warehouse.Created,
                warehouse.ModifierId,
                warehouse.Modified,
                warehouse.IsActive,
                warehouse.IsPrimary,
                warehouse.SortOrder,
                warehouse.Code,
                warehouse.IsFulfillmentCenter,
                warehouse.IsPickupLocation,
                warehouse.IsDeliveryLocation,
                string.IsNullOrEmpty(warehouse.ContactInformation.FirstName) ? DBNull.Value : warehouse.ContactInformation.FirstName,
                string.IsNullOrEmpty(warehouse.ContactInformation.LastName) ? DBNull.Value : warehouse.ContactInformation.LastName,
                string.IsNullOrEmpty(warehouse.ContactInformation.Organization) ? DBNull.Value : warehouse.ContactInformation.Organization,
                string.IsNullOrEmpty(warehouse.ContactInformation.Line1) ? DBNull.Value : warehouse.ContactInformation.Line1,
                string.IsNullOrEmpty(warehouse.ContactInformation.Line2) ? DBNull.Value : warehouse.ContactInformation.Line2,
                string.IsNullOrEmpty(warehouse.ContactInformation.City) ? DBNull.Value : warehouse.ContactInformation.City,
                string.IsNullOrEmpty(warehouse.ContactInformation.State) ? DBNull.Value : warehouse.ContactInformation.State,
                string.IsNullOrEmpty(warehouse.ContactInformation.CountryCode) ? DBNull.Value : warehouse.ContactInformation.CountryCode,
                string.IsNullOrEmpty(warehouse.ContactInformation.CountryName) ? DBNull.Value : warehouse.ContactInformation.CountryName,
                string.IsNullOrEmpty(warehouse.ContactInformation.PostalCode) ? DBNull.Value : warehouse.ContactInformation.PostalCode,
                string.IsNullOrEmpty(warehouse.ContactInformation.RegionCode) ? DBNull.Value : warehouse.ContactInformation.RegionCode,
                string.IsNullOrEmpty(warehouse.ContactInformation.RegionName) ? DBNull.Value : warehouse.ContactInformation.RegionName,
                string.IsNullOrEmpty(warehouse.ContactInformation.DaytimePhoneNumber) ? DBNull.Value : warehouse.ContactInformation.DaytimePhoneNumber,
                string.IsNullOrEmpty(warehouse.ContactInformation.EveningPhoneNumber) ? DBNull.Value : warehouse.ContactInformation.EveningPhoneNumber,
                string.IsNullOrEmpty(warehouse.ContactInformation.FaxNumber) ? DBNull.Value : warehouse.ContactInformation.FaxNumber,
                string.IsNullOrEmpty(warehouse.ContactInformation.Email) ? DBNull.Value : warehouse.ContactInformation.Email
                );

            return dt;
        }

        /// <summary>
        /// Copies one WarehouseDto row into a Warehouse and its contact information, field by
        /// field. This is the only path by which List and both Get overloads create warehouses.
        /// </summary>
        private IWarehouse DeserializeWarehouse(WarehouseDto.WarehouseRow warehouse)
        {
            var contactInformation = new WarehouseContactInformation()
            {
                FirstName = warehouse.FirstName,
                LastName = warehouse.LastName,
                Organization = warehouse.Organization,
                Line1 = warehouse.Line1,
                Line2 = warehouse.Line2,
                City = warehouse.City,
                State = warehouse.State,
                CountryCode = warehouse.CountryCode,
                CountryName = warehouse.CountryName,
                PostalCode = warehouse.PostalCode,
                RegionCode = warehouse.RegionCode,
                RegionName = warehouse.RegionName,
                DaytimePhoneNumber = warehouse.DaytimePhoneNumber,
                EveningPhoneNumber = warehouse.EveningPhoneNumber,
                FaxNumber = warehouse.FaxNumber,
                Email = warehouse.Email
            };

            var item = new Warehouse()
            {
                WarehouseId = warehouse.WarehouseId,
                Name = warehouse.Name,
                CreatorId = warehouse.CreatorId,
                Created = warehouse.Created,
                ModifierId = warehouse.ModifierId,
                Modified = warehouse.Modified,
                IsActive = warehouse.IsActive,
                IsPrimary = warehouse.IsPrimary,
                SortOrder = warehouse.SortOrder,
                Code = warehouse.Code,
                IsFulfillmentCenter = warehouse.IsFulfillmentCenter,
                IsPickupLocation = warehouse.IsPickupLocation,
                IsDeliveryLocation = warehouse.IsDeliveryLocation,
                ContactInformation = contactInformation,
                FulfillmentPriorityOrder = 0,
            };
            // Marked read-only before being returned, because the same instance is handed out from
            // the cache to every later caller.
            item.MakeReadOnly();

            return item;
        }

        #endregion
    }
}
