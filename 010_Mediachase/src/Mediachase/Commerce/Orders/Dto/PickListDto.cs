using System;
using System.Data;

namespace Mediachase.Commerce.Orders.Dto
{
    /// <summary>
    /// Typed DataSet of pick lists: the PickList table, one row per list of shipments to pick from a
    /// warehouse.
    /// </summary>
    public class PickListDto : DataSet
    {
        public PickListDto()
        {
            DataSetName = "PickListDto";
            Tables.Add(new PickListDataTable());
        }

        public PickListDataTable PickList => (PickListDataTable)Tables["PickList"];

        public class PickListDataTable : TypedTableBase<PickListRow>
        {
            public PickListDataTable()
            {
                TableName = "PickList";
                var id = Columns.Add("PickListId", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                Columns.Add("Name", typeof(string));
                Columns.Add("Created", typeof(DateTime));
                Columns.Add("CreatedBy", typeof(string));
                Columns.Add("WarehouseCode", typeof(string));
            }

            /// <summary>
            /// Adds a new pick list; its id stays negative until the list is saved.
            /// </summary>
            public PickListRow AddPickListRow(string name, DateTime created, string createdBy, string warehouseCode)
            {
                var row = (PickListRow)NewRow();
                row.Name = name;
                row.Created = created;
                row.CreatedBy = createdBy;
                row.WarehouseCode = warehouseCode;
                Rows.Add(row);
                return row;
            }

            protected override Type GetRowType() => typeof(PickListRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PickListRow(builder);
        }

        public class PickListRow : DataRow
        {
            internal PickListRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int PickListId => (int)this["PickListId"];
            public string Name { get => this["Name"] as string; set => this["Name"] = value; }
            public DateTime Created { get => (DateTime)this["Created"]; set => this["Created"] = value; }
            public string CreatedBy { get => this["CreatedBy"] as string; set => this["CreatedBy"] = value; }
            public string WarehouseCode { get => this["WarehouseCode"] as string; set => this["WarehouseCode"] = value; }
        }
    }
}
