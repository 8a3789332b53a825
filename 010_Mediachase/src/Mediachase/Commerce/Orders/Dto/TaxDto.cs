using System;
using System.Data;

namespace Mediachase.Commerce.Orders.Dto
{
    /// <summary>
    /// Typed DataSet of taxes, with their names by language and their rates by jurisdiction group.
    /// </summary>
    public class TaxDto : DataSet
    {
        public TaxDto()
        {
            DataSetName = "TaxDto";
            Tables.Add(new TaxDataTable());
            Tables.Add(new TaxLanguageDataTable());
            Tables.Add(new TaxValueDataTable());
        }

        public TaxDataTable Tax => (TaxDataTable)Tables["Tax"];

        public TaxLanguageDataTable TaxLanguage => (TaxLanguageDataTable)Tables["TaxLanguage"];

        public TaxValueDataTable TaxValue => (TaxValueDataTable)Tables["TaxValue"];

        public class TaxDataTable : TypedTableBase<TaxRow>
        {
            public TaxDataTable()
            {
                TableName = "Tax";
                Columns.Add("TaxId", typeof(int));
                PrimaryKey = new[] { Columns["TaxId"] };
            }

            public int Count => Rows.Count;

            public TaxRow this[int index] => (TaxRow)Rows[index];

            protected override Type GetRowType() => typeof(TaxRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new TaxRow(builder);
        }

        public class TaxLanguageDataTable : TypedTableBase<TaxLanguageRow>
        {
            public TaxLanguageDataTable()
            {
                TableName = "TaxLanguage";
                Columns.Add("TaxLanguageId", typeof(int));
                PrimaryKey = new[] { Columns["TaxLanguageId"] };
            }

            public int Count => Rows.Count;

            public TaxLanguageRow this[int index] => (TaxLanguageRow)Rows[index];

            protected override Type GetRowType() => typeof(TaxLanguageRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new TaxLanguageRow(builder);
        }

        public class TaxValueDataTable : TypedTableBase<TaxValueRow>
        {
            public TaxValueDataTable()
            {
                TableName = "TaxValue";
                Columns.Add("TaxValueId", typeof(int));
                PrimaryKey = new[] { Columns["TaxValueId"] };
            }

            public int Count => Rows.Count;

            public TaxValueRow this[int index] => (TaxValueRow)Rows[index];

            protected override Type GetRowType() => typeof(TaxValueRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new TaxValueRow(builder);
        }

        public class TaxRow : DataRow
        {
            internal TaxRow(DataRowBuilder builder) : base(builder)
            {
            }
        }

        public class TaxLanguageRow : DataRow
        {
            internal TaxLanguageRow(DataRowBuilder builder) : base(builder)
            {
            }
        }

        public class TaxValueRow : DataRow
        {
            internal TaxValueRow(DataRowBuilder builder) : base(builder)
            {
            }
        }
    }
}
