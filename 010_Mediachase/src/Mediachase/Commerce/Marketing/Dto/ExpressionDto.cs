using System;
using System.Data;

namespace Mediachase.Commerce.Marketing.Dto
{
    /// <summary>
    /// Typed DataSet of the expressions of promotions and segments of the legacy marketing system: the Expression table.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class ExpressionDto : DataSet
    {
        public ExpressionDto()
        {
            DataSetName = "ExpressionDto";
            Tables.Add(new ExpressionDataTable());
        }

        public ExpressionDataTable Expression => (ExpressionDataTable)Tables["Expression"];

        public class ExpressionDataTable : TypedTableBase<ExpressionRow>
        {
            public ExpressionDataTable()
            {
                TableName = "Expression";
                Columns.Add("ExpressionId", typeof(int));
                Columns.Add("Name", typeof(string));
                PrimaryKey = new[] { Columns["ExpressionId"] };
            }

            public int Count => Rows.Count;

            public ExpressionRow this[int index] => (ExpressionRow)Rows[index];

            protected override Type GetRowType() => typeof(ExpressionRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ExpressionRow(builder);
        }

        public class ExpressionRow : DataRow
        {
            internal ExpressionRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int ExpressionId
            {
                get => (int)this["ExpressionId"];
                set => this["ExpressionId"] = value;
            }

            public string Name
            {
                get => this["Name"] as string;
                set => this["Name"] = value;
            }
        }
    }
}
