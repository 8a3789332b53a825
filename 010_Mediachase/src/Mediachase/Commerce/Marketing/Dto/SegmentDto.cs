using System;
using System.Data;

namespace Mediachase.Commerce.Marketing.Dto
{
    /// <summary>
    /// Typed DataSet of the customer segments of the legacy marketing system: the Segment table.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class SegmentDto : DataSet
    {
        public SegmentDto()
        {
            DataSetName = "SegmentDto";
            Tables.Add(new SegmentDataTable());
        }

        public SegmentDataTable Segment => (SegmentDataTable)Tables["Segment"];

        public class SegmentDataTable : TypedTableBase<SegmentRow>
        {
            public SegmentDataTable()
            {
                TableName = "Segment";
                Columns.Add("SegmentId", typeof(int));
                Columns.Add("Name", typeof(string));
                PrimaryKey = new[] { Columns["SegmentId"] };
            }

            public int Count => Rows.Count;

            public SegmentRow this[int index] => (SegmentRow)Rows[index];

            protected override Type GetRowType() => typeof(SegmentRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SegmentRow(builder);
        }

        public class SegmentRow : DataRow
        {
            internal SegmentRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int SegmentId
            {
                get => (int)this["SegmentId"];
                set => this["SegmentId"] = value;
            }

            public string Name
            {
                get => this["Name"] as string;
                set => this["Name"] = value;
            }
        }
    }
}
