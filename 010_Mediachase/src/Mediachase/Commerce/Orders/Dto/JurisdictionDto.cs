using System;
using System.Data;

namespace Mediachase.Commerce.Orders.Dto
{
    /// <summary>
    /// Typed DataSet of jurisdictions (the address areas that tax and shipping rules apply to) and
    /// the groups they are gathered in.
    /// </summary>
    public class JurisdictionDto : DataSet
    {
        public JurisdictionDto()
        {
            DataSetName = "JurisdictionDto";
            Tables.Add(new JurisdictionDataTable());
            Tables.Add(new JurisdictionGroupDataTable());
        }

        public JurisdictionDataTable Jurisdiction => (JurisdictionDataTable)Tables["Jurisdiction"];

        public JurisdictionGroupDataTable JurisdictionGroup => (JurisdictionGroupDataTable)Tables["JurisdictionGroup"];

        public class JurisdictionDataTable : TypedTableBase<JurisdictionRow>
        {
            public JurisdictionDataTable()
            {
                TableName = "Jurisdiction";
                // The identity its rows are saved and deleted by; new rows count down from -1 until saved.
                var id = Columns.Add("JurisdictionId", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
            }

            public int Count => Rows.Count;

            public JurisdictionRow this[int index] => (JurisdictionRow)Rows[index];

            protected override Type GetRowType() => typeof(JurisdictionRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new JurisdictionRow(builder);
        }

        public class JurisdictionGroupDataTable : TypedTableBase<JurisdictionGroupRow>
        {
            public JurisdictionGroupDataTable()
            {
                TableName = "JurisdictionGroup";
                // The identity its rows are saved and deleted by; new rows count down from -1 until saved.
                var id = Columns.Add("JurisdictionGroupId", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
            }

            public int Count => Rows.Count;

            public JurisdictionGroupRow this[int index] => (JurisdictionGroupRow)Rows[index];

            protected override Type GetRowType() => typeof(JurisdictionGroupRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new JurisdictionGroupRow(builder);
        }

        public class JurisdictionRow : DataRow
        {
            internal JurisdictionRow(DataRowBuilder builder) : base(builder)
            {
            }
        }

        public class JurisdictionGroupRow : DataRow
        {
            internal JurisdictionGroupRow(DataRowBuilder builder) : base(builder)
            {
            }
        }
    }
}
