using System;
using System.Data;

namespace Mediachase.Commerce.Orders.Dto
{
    /// <summary>
    /// Typed DataSet of the reasons a customer can give for a return: the ReturnReasonDictionary table.
    /// </summary>
    public class ReturnReasonsDto : DataSet
    {
        public ReturnReasonsDto()
        {
            DataSetName = "ReturnReasonsDto";
            Tables.Add(new ReturnReasonDictionaryDataTable());
        }

        public ReturnReasonDictionaryDataTable ReturnReasonDictionary => (ReturnReasonDictionaryDataTable)Tables["ReturnReasonDictionary"];

        public class ReturnReasonDictionaryDataTable : TypedTableBase<ReturnReasonDictionaryRow>
        {
            public ReturnReasonDictionaryDataTable()
            {
                TableName = "ReturnReasonDictionary";
                var id = Columns.Add("ReturnReasonId", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                Columns.Add("ReturnReasonText", typeof(string));
                Columns.Add("Ordering", typeof(int));
                Columns.Add("Visible", typeof(bool));
            }

            public int Count => Rows.Count;

            public ReturnReasonDictionaryRow this[int index] => (ReturnReasonDictionaryRow)Rows[index];

            public ReturnReasonDictionaryRow NewReturnReasonDictionaryRow() => (ReturnReasonDictionaryRow)NewRow();

            protected override Type GetRowType() => typeof(ReturnReasonDictionaryRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ReturnReasonDictionaryRow(builder);
        }

        public class ReturnReasonDictionaryRow : DataRow
        {
            internal ReturnReasonDictionaryRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int ReturnReasonId => (int)this["ReturnReasonId"];
            public string ReturnReasonText { get => this["ReturnReasonText"] as string; set => this["ReturnReasonText"] = value; }
            public int Ordering { get => (int)this["Ordering"]; set => this["Ordering"] = value; }
            public bool Visible { get => (bool)this["Visible"]; set => this["Visible"] = value; }
        }
    }
}
