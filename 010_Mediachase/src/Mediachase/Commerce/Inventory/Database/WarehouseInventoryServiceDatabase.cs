/*
 * Reads, totals, saves and deletes warehouse inventory records by running stored procedures
 * against the Commerce database. Each public overload turns its catalog keys and warehouses into
 * one-column DataTables and hands them to one of a few workers, which run a stored procedure and
 * map each returned row to a ReadOnlyWarehouseInventory. Totals are built on top of the list
 * methods: rows are fetched first and then grouped and summed per catalog key in memory. Writes
 * and deletes each run a single command inside a TransactionScope. Every command takes its
 * connection string from the static ConnectionStringFunction, which is shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Runtime.CompilerServices;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.InventoryService.Compatibility;
using Mediachase.Commerce.Storage;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Inventory.Database
{
    [Obsolete("Use Mediachase.Commerce.InventoryService.Compatibility.WarehouseInventoryProxy instead. Will remain at least until November 2016.")]
    public class WarehouseInventoryServiceDatabase : IWarehouseInventoryService
    {
        /// <summary>
        /// Used only when saving, to supply a warehouse code for inventories that have none.
        /// </summary>
        private readonly IWarehouseRepository _warehouseRepository;
        /// <summary>
        /// Resolves the Commerce connection string through the service locator each time it is
        /// invoked, so the lookup happens per command rather than once at startup.
        /// </summary>
        private static readonly Func<string> _defaultConnectionStringFunction = () => ServiceLocator.Current.GetInstance<IConnectionStringHandler>().Commerce.ConnectionString;
        /// <summary>
        /// Static override for the connection string source; it affects every instance of this
        /// class, not just one.
        /// </summary>
        private static Func<string> _connectionStringFunction;

        public static Func<string> ConnectionStringFunction
        {
            // Setting the property to null falls back to the service-locator default, because the
            // getter prefers the override only when it is non-null.
            get { return _connectionStringFunction ?? _defaultConnectionStringFunction; }
            set { _connectionStringFunction = value; }
        }

        public WarehouseInventoryServiceDatabase(IWarehouseRepository warehouseRepository)
        {
            _warehouseRepository = warehouseRepository;
        }

        /// <summary>
        /// Returns null when no row matches the key in that warehouse; if several come back, only
        /// the first is kept.
        /// </summary>
        public IWarehouseInventory Get(CatalogKey catalogKey, IWarehouse warehouse)
        {
            return List(new CatalogKey[] {catalogKey}, warehouse).FirstOrDefault();
        }

        private WarehouseInventoryDto GetWarehouseInventoryDto()
        {
            // The DataSet is filled inside the using block and returned as the block exits.
            using (var dto = new WarehouseInventoryDto())
            {
                var command = new DataCommand
                {
                    ConnectionString = ConnectionStringFunction(),
                    CommandType = CommandType.StoredProcedure,
                    CommandText = "calretec_WarehouseInventory_GetAllInventories",
                    TableMapping = DataHelper.MapTables("WarehouseInventory"),
                    DataSet = dto
                };
                DataService.LoadDataSet(command);
                return dto;
            }
        }

        public IEnumerable<IWarehouseInventory> ListAll()
        {
            var inventories = new List<IWarehouseInventory>();
            // Materialises every row into a list, so the caller gets a fully built collection
            // rather than a lazy query over the DataSet.
            inventories.AddRange(GetWarehouseInventoryDto().WarehouseInventory.Select(i => DeserializeWarehouseInventory(i)));
            return inventories;
        }

        public IEnumerable<IWarehouseInventory> List()
        {
            // Same query and mapping as ListAll.
            var inventories = new List<IWarehouseInventory>();
            inventories.AddRange(GetWarehouseInventoryDto().WarehouseInventory.Select(i => DeserializeWarehouseInventory(i)));
            return inventories;
        }

        public IEnumerable<IWarehouseInventory> List(CatalogKey catalogEntryKey)
        {
            // Runs the catalog-entry procedure, which takes keys only and no warehouse table.
            return GetCatalogEntryInventoriesWorker(new [] { catalogEntryKey });
        }

        public IEnumerable<IWarehouseInventory> List(IEnumerable<CatalogKey> catalogKeys)
        {
            return GetCatalogEntryInventoriesWorker(catalogKeys);
        }

        public IEnumerable<IWarehouseInventory> List(IWarehouse warehouse)
        {
            // Passes an empty key table together with a one-row warehouse table to the shared
            // GetInventories procedure.
            return GetInventoriesWorker(new CatalogKey[0], new[] {warehouse});
        }

        public IEnumerable<IWarehouseInventory> List(IEnumerable<IWarehouse> warehouses)
        {
            return GetInventoriesWorker(new CatalogKey[0],  warehouses);
        }

        public IEnumerable<IWarehouseInventory> List(IEnumerable<CatalogKey> catalogKeys, IWarehouse warehouse)
        {
            return GetInventoriesWorker(catalogKeys, new [] {warehouse});
        }

        public IEnumerable<IWarehouseInventory> List(CatalogKey catalogKey, IEnumerable<IWarehouse> warehouses)
        {
            return GetInventoriesWorker(new[] { catalogKey }, warehouses);
        }

        public IEnumerable<IWarehouseInventory> List(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IWarehouse> warehouses)
        {
            return GetInventoriesWorker(catalogKeys, warehouses);
        }

        public IWarehouseInventory GetTotal(CatalogKey catalogKey)
        {
            // Fetches the key's rows and sums them; returns null when the key has no rows, since
            // the totals worker then yields an empty list.
            return GetCatalogEntryInventoryTotalsWorker(List(catalogKey)).FirstOrDefault();
        }

        public IWarehouseInventory GetTotal(CatalogKey catalogKey, IEnumerable<IWarehouse> warehouses)
        {
            return GetCatalogEntryInventoryTotalsWorker(List(catalogKey, warehouses)).FirstOrDefault();
        }

        public IEnumerable<IWarehouseInventory> ListTotals(IEnumerable<CatalogKey> catalogKeys)
        {
            // Produces one summed inventory per distinct key that has rows; keys with no rows are
            // absent from the result rather than present with zeros.
            return GetCatalogEntryInventoryTotalsWorker(List(catalogKeys));
        }

        public IEnumerable<IWarehouseInventory> ListTotals(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IWarehouse> warehouses)
        {
            return GetCatalogEntryInventoryTotalsWorker(List(catalogKeys, warehouses));
        }

        public void Save(IWarehouseInventory inventory)
        {
            Save(new[] { inventory });
        }

        public void Save(IEnumerable<IWarehouseInventory> inventories)
        {
            // The command and Complete run inside one scope, so an exception from the command
            // skips Complete.
            using (var scope = new TransactionScope())
            {
                var command = new DataCommand
                {
                    ConnectionString = ConnectionStringFunction(),
                    CommandType = CommandType.StoredProcedure,
                    CommandText = "calretec_WarehouseInventory_SaveInventories"
                };
                // The whole batch goes as one table-valued parameter, so all inventories are
                // written in a single call.
                command.Parameters.Add(new DataParameter("Inventories", CreateWarehouseInventoriesTable(inventories)));
                DataService.ExecuteNonExec(command);
                scope.Complete();
            }
        }

        public void Delete(CatalogKey catalogKey, IWarehouse warehouse)
        {
            Delete(new[] { catalogKey}, warehouse);
        }

        public void Delete(CatalogKey catalogKey)
        {
            Delete(new[] { catalogKey });
        }

        public void Delete(IEnumerable<CatalogKey> catalogKeys)
        {
            using (var scope = new TransactionScope())
            {
                var command = new DataCommand
                {
                    ConnectionString = ConnectionStringFunction(),
                    CommandType = CommandType.StoredProcedure,
                    CommandText = "calretec_WarehouseInventory_DeleteCatalogEntryInventories"
                };
                // Duplicate keys are passed through unchanged; the key table does not deduplicate.
                command.Parameters.Add(new DataParameter("CatalogKeys", CreateCatalogKeysTable(catalogKeys)));
                DataService.ExecuteNonExec(command);
                scope.Complete();
            }
        }

        public void Delete(IWarehouse warehouse)
        {
            using (var scope = new TransactionScope())
            {
                var command = new DataCommand
                {
                    ConnectionString = ConnectionStringFunction(),
                    CommandType = CommandType.StoredProcedure,
                    CommandText = "calretec_WarehouseInventory_DeleteWarehouseInventories"
                };
                // Only the code is sent, so a null warehouse throws a NullReferenceException
                // before any database call.
                command.Parameters.Add(new DataParameter("WarehouseCode", warehouse.Code));
                DataService.ExecuteNonExec(command);
                scope.Complete();
            }
        }

        public void Delete(IEnumerable<IWarehouse> warehouses)
        {
            // Sends an empty key table alongside the warehouse codes to the same procedure used
            // for key-and-warehouse deletes.
            Delete(new CatalogKey[0], warehouses);
        }

        public void Delete(IEnumerable<CatalogKey> catalogKeys, IWarehouse warehouse)
        {
            using (var scope = new TransactionScope())
            {
                var command = new DataCommand
                {
                    ConnectionString = ConnectionStringFunction(),
                    CommandType = CommandType.StoredProcedure,
                    CommandText = "calretec_WarehouseInventory_DeleteInventory"
                };
                command.Parameters.Add(new DataParameter("CatalogKeys", CreateCatalogKeysTable(catalogKeys)));
                // This overload sends a single scalar code, whereas the multi-warehouse overload
                // below sends a table of codes.
                command.Parameters.Add(new DataParameter("WarehouseCode", warehouse.Code));
                DataService.ExecuteNonExec(command);
                scope.Complete();
            }
        }

        public void Delete(CatalogKey catalogKey, IEnumerable<IWarehouse> warehouses)
        {
            Delete(new[] { catalogKey }, warehouses);
        }

        public void Delete(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IWarehouse> warehouses)
        {
            using (var scope = new TransactionScope())
            {
                var command = new DataCommand
                {
                    ConnectionString = ConnectionStringFunction(),
                    CommandType = CommandType.StoredProcedure,
                    CommandText = "calretec_WarehouseInventory_DeleteInventories"
                };
                command.Parameters.Add(new DataParameter("CatalogKeys", CreateCatalogKeysTable(catalogKeys)));
                command.Parameters.Add(new DataParameter("WarehouseCodes", CreateWarehouseCodesTable(warehouses)));
                DataService.ExecuteNonExec(command);
                scope.Complete();
            }
        }

        /// <summary>
        /// Sums inventories.
        /// </summary>
        /// <param name="inventories">The inventories.</param>
        private IEnumerable<IWarehouseInventory> GetCatalogEntryInventoryTotalsWorker(IEnumerable<IWarehouseInventory> inventories)
        {
            // Distinct keeps keys in first-seen order, so results follow the order of the incoming
            // rows; for rows (A,X), (B,X), (A,Y) the keys are [A, B].
            var catalogKeys = inventories.Select(i => i.CatalogKey).Distinct().ToList();
            var retVal = new List<IWarehouseInventory>();
            // The input is re-filtered once per key, so it must be safe to enumerate repeatedly;
            // the List callers pass materialised lists.
            foreach (var catalogKey in catalogKeys)
            {
                // For the example above this calls SumInventories with the two A rows, then with
                // the single B row, giving two results.
                retVal.Add(WarehouseInventoryProxy.SumInventories(inventories.Where(x => x.CatalogKey.Equals(catalogKey))));
            }
            return retVal;
        }

        private IEnumerable<IWarehouseInventory> GetCatalogEntryInventoriesWorker(IEnumerable<CatalogKey> catalogEntryKeys)
        {
            var inventories = new List<IWarehouseInventory>();
            using (var dto = new WarehouseInventoryDto())
            {
                var command = new DataCommand
                {
                    ConnectionString = ConnectionStringFunction(),
                    CommandType = CommandType.StoredProcedure,
                    CommandText = "calretec_WarehouseInventory_GetCatalogEntryInventories",
                    TableMapping = DataHelper.MapTables("WarehouseInventory"),
                    DataSet = dto
                };
                command.Parameters.Add(new DataParameter("CatalogKeys", CreateCatalogKeysTable(catalogEntryKeys)));
                DataService.LoadDataSet(command);
                // Rows are mapped while the DataSet is still alive, before the using block
                // disposes it.
                inventories.AddRange(dto.WarehouseInventory.Select(i => DeserializeWarehouseInventory(i)));
            }
            return inventories;
        }

        private IEnumerable<IWarehouseInventory> GetInventoriesWorker(IEnumerable<CatalogKey> catalogEntryKeys, IEnumerable<IWarehouse> warehouses)
        {
            var inventories = new List<IWarehouseInventory>();
            using (var dto = new WarehouseInventoryDto())
            {
                var command = new DataCommand
                {
                    ConnectionString = ConnectionStringFunction(),
                    CommandType = CommandType.StoredProcedure,
                    CommandText = "calretec_WarehouseInventory_GetInventories",
                    TableMapping = DataHelper.MapTables("WarehouseInventory"),
                    DataSet = dto
                };
                command.Parameters.Add(new DataParameter("CatalogKeys", CreateCatalogKeysTable(catalogEntryKeys)));
                command.Parameters.Add(new DataParameter("WarehouseCodes", CreateWarehouseCodesTable(warehouses)));
                DataService.LoadDataSet(command);
                // Uses the same row mapping as the other readers, so every read path returns
                // ReadOnlyWarehouseInventory instances.
                inventories.AddRange(dto.WarehouseInventory.Select(i => DeserializeWarehouseInventory(i)));
            }
            return inventories;
        }

        private IWarehouseInventory DeserializeWarehouseInventory(WarehouseInventoryDto.WarehouseInventoryRow inventory)
        {
            // Arguments are positional: here AllowBackOrder comes before AllowPreorder, the
            // reverse of the save table's column order, so keep the two orders straight when
            // editing either method.
            return new ReadOnlyWarehouseInventory(
                new CatalogKey(inventory.CatalogEntryCode),
                inventory.WarehouseCode,
                inventory.InStockQuantity,
                inventory.ReservedQuantity,
                inventory.ReorderMinQuantity,
                inventory.PreorderQuantity,
                inventory.BackorderQuantity,
                inventory.AllowBackOrder,
                inventory.AllowPreorder,
                inventory.InventoryStatus,
                inventory.PreorderAvailabilityDate,
                inventory.BackorderAvailabilityDate);
        }

        private DataTable CreateWarehouseInventoriesTable(IEnumerable<IWarehouseInventory> inventories)
        {
            // Rows.Add below assigns values by position, so these columns and the argument list in
            // the loop must stay in the same order.
            var table = new DataTable();
            table.Columns.Add(new DataColumn("WarehouseCode", typeof(string)));
            table.Columns.Add(new DataColumn("CatalogEntryCode", typeof(string)));
            table.Columns.Add(new DataColumn("InStockQuantity", typeof(decimal)));
            table.Columns.Add(new DataColumn("ReservedQuantity", typeof(decimal)));
            table.Columns.Add(new DataColumn("ReorderMinQuantity", typeof(decimal)));
            table.Columns.Add(new DataColumn("PreorderQuantity", typeof(decimal)));
            table.Columns.Add(new DataColumn("BackorderQuantity", typeof(decimal)));
            table.Columns.Add(new DataColumn("AllowPreorder", typeof(bool)));
            table.Columns.Add(new DataColumn("AllowBackorder", typeof(bool)));
            table.Columns.Add(new DataColumn("InventoryStatus", typeof(int)));
            // DateTimeMode Utc marks the column's values as UTC rather than leaving their kind
            // unspecified.
            table.Columns.Add(new DataColumn("PreorderAvailabilityDate", typeof(DateTime)) { DateTimeMode = DataSetDateTime.Utc });
            table.Columns.Add(new DataColumn("BackorderAvailabilityDate", typeof(DateTime)) { DateTimeMode = DataSetDateTime.Utc });

            // The default warehouse is looked up once per batch, not once per row; if there is
            // none, the fallback code is null.
            var defaultWarehouse = _warehouseRepository.GetDefaultWarehouse();
            var defaultWarehouseCode = defaultWarehouse == null ? null : defaultWarehouse.Code;

            foreach (var inventory in inventories)
            {
                table.Rows.Add(
                    inventory.WarehouseCode ?? defaultWarehouseCode,
                    inventory.CatalogKey.CatalogEntryCode,
                    inventory.InStockQuantity,
                    inventory.ReservedQuantity,
                    inventory.ReorderMinQuantity,
                    inventory.PreorderQuantity,
                    inventory.BackorderQuantity,
                    inventory.AllowPreorder,
                    inventory.AllowBackorder,
                    (int)inventory.InventoryStatus,
                    inventory.PreorderAvailabilityDate ?? SqlDateTime.MinValue.Value,
                    inventory.BackorderAvailabilityDate ?? SqlDateTime.MinValue.Value);
            }
            return table;
        }

        private DataTable CreateCatalogKeysTable(IEnumerable<CatalogKey> catalogKeys)
        {
            // Empty input yields a table with the column but no rows; null input throws when the
            // loop enumerates it.
            var table = new DataTable();
            table.Columns.Add("CatalogEntryCode", typeof(string));
            foreach (var catalogKey in catalogKeys)
            {
                table.Rows.Add(catalogKey.CatalogEntryCode);
            }
            return table;
        }

        private DataTable CreateWarehouseCodesTable(IEnumerable<IWarehouse> warehouses)
        {
            // One row per warehouse in input order; a null warehouse element throws on Code.
            var table = new DataTable();
            table.Columns.Add("WarehouseCode", typeof(string));
            foreach (var warehouse in warehouses)
            {
                table.Rows.Add(warehouse.Code);
            }
            return table;
        }
    }
}
