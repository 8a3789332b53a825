using System;
using System.Data;

namespace Mediachase.Commerce.Inventory.Database
{
    /// <summary>
    /// Typed DataSet of warehouses.
    /// </summary>
    [Serializable]
    public class WarehouseDto : DataSet
    {
        public WarehouseDto()
        {
            DataSetName = "WarehouseDto";
            Tables.Add(new WarehouseDataTable());
        }

        public WarehouseDataTable Warehouse => (WarehouseDataTable)Tables["Warehouse"];

        public class WarehouseDataTable : TypedTableBase<WarehouseRow>
        {
            public WarehouseDataTable()
            {
                TableName = "Warehouse";
                Columns.Add("WarehouseId", typeof(int));
                Columns.Add("Name", typeof(string));
                Columns.Add("CreatorId", typeof(string));
                Columns.Add("Created", typeof(DateTime));
                Columns.Add("ModifierId", typeof(string));
                Columns.Add("Modified", typeof(DateTime));
                Columns.Add("IsActive", typeof(bool));
                Columns.Add("IsPrimary", typeof(bool));
                Columns.Add("SortOrder", typeof(int));
                Columns.Add("Code", typeof(string));
                Columns.Add("FirstName", typeof(string));
                Columns.Add("LastName", typeof(string));
                Columns.Add("Organization", typeof(string));
                Columns.Add("Line1", typeof(string));
                Columns.Add("Line2", typeof(string));
                Columns.Add("City", typeof(string));
                Columns.Add("State", typeof(string));
                Columns.Add("CountryCode", typeof(string));
                Columns.Add("CountryName", typeof(string));
                Columns.Add("PostalCode", typeof(string));
                Columns.Add("RegionCode", typeof(string));
                Columns.Add("RegionName", typeof(string));
                Columns.Add("DaytimePhoneNumber", typeof(string));
                Columns.Add("EveningPhoneNumber", typeof(string));
                Columns.Add("FaxNumber", typeof(string));
                Columns.Add("Email", typeof(string));
                Columns.Add("IsFulfillmentCenter", typeof(bool));
                Columns.Add("IsPickupLocation", typeof(bool));
                Columns.Add("IsDeliveryLocation", typeof(bool));
                PrimaryKey = new[] { Columns["WarehouseId"] };
            }

            public int Count => Rows.Count;

            public WarehouseRow this[int index] => (WarehouseRow)Rows[index];

            public WarehouseRow NewWarehouseRow() => (WarehouseRow)NewRow();

            public void AddWarehouseRow(WarehouseRow row) => Rows.Add(row);

            public WarehouseRow FindByWarehouseId(int warehouseId) => (WarehouseRow)Rows.Find(warehouseId);

            protected override Type GetRowType() => typeof(WarehouseRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new WarehouseRow(builder);
        }

        public class WarehouseRow : DataRow
        {
            internal WarehouseRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int WarehouseId { get => (int)this["WarehouseId"]; set => this["WarehouseId"] = value; }
            public string Name { get => this["Name"] as string; set => this["Name"] = value; }
            public string CreatorId { get => this["CreatorId"] as string; set => this["CreatorId"] = value; }
            public DateTime Created { get => (DateTime)this["Created"]; set => this["Created"] = value; }
            public string ModifierId { get => this["ModifierId"] as string; set => this["ModifierId"] = value; }
            public DateTime Modified { get => (DateTime)this["Modified"]; set => this["Modified"] = value; }
            public bool IsActive { get => (bool)this["IsActive"]; set => this["IsActive"] = value; }
            public bool IsPrimary { get => (bool)this["IsPrimary"]; set => this["IsPrimary"] = value; }
            public int SortOrder { get => (int)this["SortOrder"]; set => this["SortOrder"] = value; }
            public string Code { get => this["Code"] as string; set => this["Code"] = value; }
            public string FirstName { get => this["FirstName"] as string; set => this["FirstName"] = value; }
            public string LastName { get => this["LastName"] as string; set => this["LastName"] = value; }
            public string Organization { get => this["Organization"] as string; set => this["Organization"] = value; }
            public string Line1 { get => this["Line1"] as string; set => this["Line1"] = value; }
            public string Line2 { get => this["Line2"] as string; set => this["Line2"] = value; }
            public string City { get => this["City"] as string; set => this["City"] = value; }
            public string State { get => this["State"] as string; set => this["State"] = value; }
            public string CountryCode { get => this["CountryCode"] as string; set => this["CountryCode"] = value; }
            public string CountryName { get => this["CountryName"] as string; set => this["CountryName"] = value; }
            public string PostalCode { get => this["PostalCode"] as string; set => this["PostalCode"] = value; }
            public string RegionCode { get => this["RegionCode"] as string; set => this["RegionCode"] = value; }
            public string RegionName { get => this["RegionName"] as string; set => this["RegionName"] = value; }
            public string DaytimePhoneNumber { get => this["DaytimePhoneNumber"] as string; set => this["DaytimePhoneNumber"] = value; }
            public string EveningPhoneNumber { get => this["EveningPhoneNumber"] as string; set => this["EveningPhoneNumber"] = value; }
            public string FaxNumber { get => this["FaxNumber"] as string; set => this["FaxNumber"] = value; }
            public string Email { get => this["Email"] as string; set => this["Email"] = value; }
            public bool IsFulfillmentCenter { get => (bool)this["IsFulfillmentCenter"]; set => this["IsFulfillmentCenter"] = value; }
            public bool IsPickupLocation { get => (bool)this["IsPickupLocation"]; set => this["IsPickupLocation"] = value; }
            public bool IsDeliveryLocation { get => (bool)this["IsDeliveryLocation"]; set => this["IsDeliveryLocation"] = value; }
        }
    }
}
