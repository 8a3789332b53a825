using System;
using System.Data;
using Mediachase.Commerce.Inventory;

namespace Mediachase.Commerce.Inventory.Database
{
    /// <summary>
    /// Typed DataSet of warehouse inventory rows.
    /// </summary>
    [Serializable]
    public class WarehouseInventoryDto : DataSet
    {
        public WarehouseInventoryDto()
        {
            DataSetName = "WarehouseInventoryDto";
            Tables.Add(new WarehouseInventoryDataTable());
        }

        public WarehouseInventoryDataTable WarehouseInventory => (WarehouseInventoryDataTable)Tables["WarehouseInventory"];

        public class WarehouseInventoryDataTable : TypedTableBase<WarehouseInventoryRow>
        {
            public WarehouseInventoryDataTable()
            {
                TableName = "WarehouseInventory";
                Columns.Add("CatalogEntryCode", typeof(string));
                Columns.Add("WarehouseCode", typeof(string));
                Columns.Add("InStockQuantity", typeof(decimal));
                Columns.Add("ReservedQuantity", typeof(decimal));
                Columns.Add("ReorderMinQuantity", typeof(decimal));
                Columns.Add("PreorderQuantity", typeof(decimal));
                Columns.Add("BackorderQuantity", typeof(decimal));
                Columns.Add("AllowBackOrder", typeof(bool));
                Columns.Add("AllowPreorder", typeof(bool));
                Columns.Add("InventoryStatus", typeof(int));
                Columns.Add("PreorderAvailabilityDate", typeof(DateTime));
                Columns.Add("BackorderAvailabilityDate", typeof(DateTime));
                PrimaryKey = new[] { Columns["CatalogEntryCode"], Columns["WarehouseCode"] };
            }

            public int Count => Rows.Count;

            public WarehouseInventoryRow this[int index] => (WarehouseInventoryRow)Rows[index];

            public WarehouseInventoryRow NewWarehouseInventoryRow() => (WarehouseInventoryRow)NewRow();

            public void AddWarehouseInventoryRow(WarehouseInventoryRow row) => Rows.Add(row);

            public WarehouseInventoryRow FindByCatalogEntryCodeWarehouseCode(string catalogEntryCode, string warehouseCode) => (WarehouseInventoryRow)Rows.Find(new object[] { catalogEntryCode, warehouseCode });

            protected override Type GetRowType() => typeof(WarehouseInventoryRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new WarehouseInventoryRow(builder);
        }

        public class WarehouseInventoryRow : DataRow
        {
            internal WarehouseInventoryRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string CatalogEntryCode { get => this["CatalogEntryCode"] as string; set => this["CatalogEntryCode"] = value; }
            public string WarehouseCode { get => this["WarehouseCode"] as string; set => this["WarehouseCode"] = value; }
            public decimal InStockQuantity { get => (decimal)this["InStockQuantity"]; set => this["InStockQuantity"] = value; }
            public decimal ReservedQuantity { get => (decimal)this["ReservedQuantity"]; set => this["ReservedQuantity"] = value; }
            public decimal ReorderMinQuantity { get => (decimal)this["ReorderMinQuantity"]; set => this["ReorderMinQuantity"] = value; }
            public decimal PreorderQuantity { get => (decimal)this["PreorderQuantity"]; set => this["PreorderQuantity"] = value; }
            public decimal BackorderQuantity { get => (decimal)this["BackorderQuantity"]; set => this["BackorderQuantity"] = value; }
            public bool AllowBackOrder { get => (bool)this["AllowBackOrder"]; set => this["AllowBackOrder"] = value; }
            public bool AllowPreorder { get => (bool)this["AllowPreorder"]; set => this["AllowPreorder"] = value; }
            public InventoryTrackingStatus InventoryStatus { get => (InventoryTrackingStatus)(int)this["InventoryStatus"]; set => this["InventoryStatus"] = (int)value; }
            public DateTime PreorderAvailabilityDate { get => (DateTime)this["PreorderAvailabilityDate"]; set => this["PreorderAvailabilityDate"] = value; }
            public DateTime BackorderAvailabilityDate { get => (DateTime)this["BackorderAvailabilityDate"]; set => this["BackorderAvailabilityDate"] = value; }
        }
    }
}
