using System;
using System.Data;

namespace Mediachase.Commerce.Marketing.Dto
{
    /// <summary>
    /// Typed DataSet of the promotions of the legacy marketing system: the Promotion table.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class PromotionDto : DataSet
    {
        public PromotionDto()
        {
            DataSetName = "PromotionDto";
            Tables.Add(new PromotionDataTable());
        }

        public PromotionDataTable Promotion => (PromotionDataTable)Tables["Promotion"];

        public class PromotionDataTable : TypedTableBase<PromotionRow>
        {
            public PromotionDataTable()
            {
                TableName = "Promotion";
                Columns.Add("PromotionId", typeof(int));
                Columns.Add("Name", typeof(string));
                PrimaryKey = new[] { Columns["PromotionId"] };
            }

            public int Count => Rows.Count;

            public PromotionRow this[int index] => (PromotionRow)Rows[index];

            protected override Type GetRowType() => typeof(PromotionRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PromotionRow(builder);
        }

        public class PromotionRow : DataRow
        {
            internal PromotionRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int PromotionId
            {
                get => (int)this["PromotionId"];
                set => this["PromotionId"] = value;
            }

            public string Name
            {
                get => this["Name"] as string;
                set => this["Name"] = value;
            }
        }
    }
}
