using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.InventoryService.Storage.Internal
{
    /// <summary>
    /// Keeps the inventory records in the commerce database. Key sets and records go to the stored
    /// procedures as table-valued parameters.
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    internal class InventoryDatabase : IInventoryStorage
    {
        private readonly IConnectionStringHandler _connectionStringHandler;

        public InventoryDatabase(IConnectionStringHandler connectionStringHandler)
        {
            _connectionStringHandler = connectionStringHandler;
        }

        /// <summary>
        /// Runs the action in one transaction; it is kept only when the action returns normally.
        /// </summary>
        public void AsTransaction(Action action)
        {
            using (var scope = new TransactionScope())
            {
                action();
                scope.Complete();
            }
        }

        /// <summary>
        /// The database has no cache to skip, so this instance is returned.
        /// </summary>
        public IInventoryStorage GetCacheSkippingInstance()
        {
            return this;
        }

        public IList<InventoryRecord> GetInventory(string catalogEntryCode)
        {
            return GetInventory(new[] { catalogEntryCode });
        }

        public IList<InventoryRecord> GetInventory(IEnumerable<string> catalogEntryCodes)
        {
            return QueryInventory(InventoryKeySet.ForCatalogEntryCodes(catalogEntryCodes));
        }

        public IList<InventoryRecord> ListInventory()
        {
            return Read(CreateCommand("calretec_Inventory_List"));
        }

        public IList<InventoryRecord> QueryInventory(InventoryKeySet partialKeySet)
        {
            if (partialKeySet.IsEmpty)
            {
                return new List<InventoryRecord>();
            }

            if (partialKeySet.IsEverything)
            {
                return ListInventory();
            }

            return Read(CreateKeySetCommand("calretec_Inventory_Query", partialKeySet));
        }

        /// <summary>
        /// Pages the matching records in memory; <paramref name="totalCount"/> counts them all.
        /// </summary>
        public IList<InventoryRecord> QueryInventoryPaged(InventoryKeySet partialKeySet, int offset, int count, out int totalCount)
        {
            var records = QueryInventory(partialKeySet);
            totalCount = records.Count;
            return records.Skip(offset).Take(count).ToList();
        }

        public void SaveInventory(IEnumerable<InventoryRecord> inventory)
        {
            WriteRecords("calretec_Inventory_Save", inventory);
        }

        public void InsertInventory(IEnumerable<InventoryRecord> inventory)
        {
            WriteRecords("calretec_Inventory_Insert", inventory);
        }

        public void UpdateInventory(IEnumerable<InventoryRecord> inventory)
        {
            WriteRecords("calretec_Inventory_Update", inventory);
        }

        public void DeleteInventory(InventoryKeySet partialKeySet)
        {
            if (!partialKeySet.IsEmpty)
            {
                DataService.ExecuteNonExec(CreateKeySetCommand("calretec_Inventory_Delete", partialKeySet));
            }
        }

        public void DeleteInventory(IEnumerable<InventoryKey> inventoryKeys)
        {
            DeleteInventory(InventoryKeySet.ForPartialKeys(inventoryKeys));
        }

        public void AdjustInventory(IEnumerable<InventoryChange> changes)
        {
            var table = new DataTable();
            table.Columns.Add("CatalogEntryCode", typeof(string));
            table.Columns.Add("WarehouseCode", typeof(string));
            table.Columns.Add("PurchaseAvailableChange", typeof(decimal));
            table.Columns.Add("PreorderAvailableChange", typeof(decimal));
            table.Columns.Add("BackorderAvailableChange", typeof(decimal));
            table.Columns.Add("PurchaseRequestedChange", typeof(decimal));
            table.Columns.Add("PreorderRequestedChange", typeof(decimal));
            table.Columns.Add("BackorderRequestedChange", typeof(decimal));
            foreach (var change in changes)
            {
                table.Rows.Add(change.CatalogEntryCode, change.WarehouseCode,
                    change.PurchaseAvailableChange, change.PreorderAvailableChange, change.BackorderAvailableChange,
                    change.PurchaseRequestedChange, change.PreorderRequestedChange, change.BackorderRequestedChange);
            }

            if (table.Rows.Count > 0)
            {
                var command = CreateCommand("calretec_Inventory_Adjust");
                command.Parameters.Add(new DataParameter("Changes", table));
                DataService.ExecuteNonExec(command);
            }
        }

        private DataCommand CreateCommand(string storedProcedure)
        {
            return new DataCommand
            {
                ConnectionString = _connectionStringHandler.Commerce.ConnectionString,
                CommandType = CommandType.StoredProcedure,
                CommandText = storedProcedure
            };
        }

        private DataCommand CreateKeySetCommand(string storedProcedure, InventoryKeySet partialKeySet)
        {
            var command = CreateCommand(storedProcedure);
            command.Parameters.Add(new DataParameter("CatalogEntryCodes", CreateCodeTable("CatalogEntryCode", partialKeySet.CatalogEntryCodes)));
            command.Parameters.Add(new DataParameter("WarehouseCodes", CreateCodeTable("WarehouseCode", partialKeySet.WarehouseCodes)));

            var keys = new DataTable();
            keys.Columns.Add("CatalogEntryCode", typeof(string));
            keys.Columns.Add("WarehouseCode", typeof(string));
            foreach (var key in partialKeySet.Keys)
            {
                keys.Rows.Add(key.CatalogEntryCode, key.WarehouseCode);
            }
            command.Parameters.Add(new DataParameter("InventoryKeys", keys));
            return command;
        }

        private static DataTable CreateCodeTable(string columnName, IEnumerable<string> codes)
        {
            var table = new DataTable();
            table.Columns.Add(columnName, typeof(string));
            foreach (var code in codes)
            {
                table.Rows.Add(code);
            }
            return table;
        }

        private void WriteRecords(string storedProcedure, IEnumerable<InventoryRecord> records)
        {
            var table = new DataTable();
            table.Columns.Add("CatalogEntryCode", typeof(string));
            table.Columns.Add("WarehouseCode", typeof(string));
            table.Columns.Add("IsTracked", typeof(bool));
            table.Columns.Add("PurchaseAvailableQuantity", typeof(decimal));
            table.Columns.Add("PreorderAvailableQuantity", typeof(decimal));
            table.Columns.Add("BackorderAvailableQuantity", typeof(decimal));
            table.Columns.Add("PurchaseRequestedQuantity", typeof(decimal));
            table.Columns.Add("PreorderRequestedQuantity", typeof(decimal));
            table.Columns.Add("BackorderRequestedQuantity", typeof(decimal));
            table.Columns.Add("PurchaseAvailableUtc", typeof(DateTime));
            table.Columns.Add("PreorderAvailableUtc", typeof(DateTime));
            table.Columns.Add("BackorderAvailableUtc", typeof(DateTime));
            table.Columns.Add("AdditionalQuantity", typeof(decimal));
            table.Columns.Add("ReorderMinQuantity", typeof(decimal));
            foreach (var record in records)
            {
                table.Rows.Add(record.CatalogEntryCode, record.WarehouseCode, record.IsTracked,
                    record.PurchaseAvailableQuantity, record.PreorderAvailableQuantity, record.BackorderAvailableQuantity,
                    record.PurchaseRequestedQuantity, record.PreorderRequestedQuantity, record.BackorderRequestedQuantity,
                    record.PurchaseAvailableUtc, record.PreorderAvailableUtc, record.BackorderAvailableUtc,
                    record.AdditionalQuantity, record.ReorderMinQuantity);
            }

            if (table.Rows.Count > 0)
            {
                var command = CreateCommand(storedProcedure);
                command.Parameters.Add(new DataParameter("Inventory", table));
                DataService.ExecuteNonExec(command);
            }
        }

        private static IList<InventoryRecord> Read(DataCommand command)
        {
            var table = DataService.LoadTable(command);
            return table.Rows.Cast<DataRow>().Select(row => new InventoryRecord(
                (string)row["CatalogEntryCode"],
                (string)row["WarehouseCode"],
                (bool)row["IsTracked"],
                (decimal)row["PurchaseAvailableQuantity"],
                (decimal)row["PreorderAvailableQuantity"],
                (decimal)row["BackorderAvailableQuantity"],
                (decimal)row["PurchaseRequestedQuantity"],
                (decimal)row["PreorderRequestedQuantity"],
                (decimal)row["BackorderRequestedQuantity"],
                DateTime.SpecifyKind((DateTime)row["PurchaseAvailableUtc"], DateTimeKind.Utc),
                DateTime.SpecifyKind((DateTime)row["PreorderAvailableUtc"], DateTimeKind.Utc),
                DateTime.SpecifyKind((DateTime)row["BackorderAvailableUtc"], DateTimeKind.Utc),
                (decimal)row["AdditionalQuantity"],
                (decimal)row["ReorderMinQuantity"])).ToList();
        }
    }
}
