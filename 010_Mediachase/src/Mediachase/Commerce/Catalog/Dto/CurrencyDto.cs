using System;
using System.Data;

namespace Mediachase.Commerce.Catalog.Dto
{
    /// <summary>
    /// Typed DataSet of currencies and their exchange rates.
    /// </summary>
    [Serializable]
    public class CurrencyDto : DataSet
    {
        public CurrencyDto()
        {
            DataSetName = "CurrencyDto";
            Tables.Add(new CurrencyDataTable());
            Tables.Add(new CurrencyRateDataTable());
            Relations.Add(new DataRelation("Currency_CurrencyRate", new[] { Currency.Columns["CurrencyId"] }, new[] { CurrencyRate.Columns["FromCurrencyId"] }));
        }

        public CurrencyDataTable Currency => (CurrencyDataTable)Tables["Currency"];

        public CurrencyRateDataTable CurrencyRate => (CurrencyRateDataTable)Tables["CurrencyRate"];

        public class CurrencyDataTable : TypedTableBase<CurrencyRow>
        {
            public CurrencyDataTable()
            {
                TableName = "Currency";
                var currencyId = Columns.Add("CurrencyId", typeof(int));
                currencyId.AutoIncrement = true;
                currencyId.AutoIncrementSeed = -1;
                currencyId.AutoIncrementStep = -1;
                Columns.Add("CurrencyCode", typeof(string));
                Columns.Add("Name", typeof(string));
                Columns.Add("ModifiedDate", typeof(DateTime));
                PrimaryKey = new[] { Columns["CurrencyId"] };
            }

            public int Count => Rows.Count;

            public CurrencyRow this[int index] => (CurrencyRow)Rows[index];

            public CurrencyRow NewCurrencyRow() => (CurrencyRow)NewRow();

            public void AddCurrencyRow(CurrencyRow row) => Rows.Add(row);

            public CurrencyRow AddCurrencyRow(string currencyCode, string name, DateTime modifiedDate)
            {
                var row = NewCurrencyRow();
                row.CurrencyCode = currencyCode;
                row.Name = name;
                row.ModifiedDate = modifiedDate;
                Rows.Add(row);
                return row;
            }

            public CurrencyRow FindByCurrencyId(int currencyId) => (CurrencyRow)Rows.Find(currencyId);

            protected override Type GetRowType() => typeof(CurrencyRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CurrencyRow(builder);
        }

        public class CurrencyRow : DataRow
        {
            internal CurrencyRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int CurrencyId { get => (int)this["CurrencyId"]; set => this["CurrencyId"] = value; }
            public string CurrencyCode { get => this["CurrencyCode"] as string; set => this["CurrencyCode"] = value; }
            public string Name { get => this["Name"] as string; set => this["Name"] = value; }
            public DateTime ModifiedDate { get => (DateTime)this["ModifiedDate"]; set => this["ModifiedDate"] = value; }

            public CurrencyRateRow[] GetCurrencyRateRows() => Array.ConvertAll(GetChildRows("Currency_CurrencyRate"), r => (CurrencyRateRow)r);
        }

        public class CurrencyRateDataTable : TypedTableBase<CurrencyRateRow>
        {
            public CurrencyRateDataTable()
            {
                TableName = "CurrencyRate";
                var currencyRateId = Columns.Add("CurrencyRateId", typeof(int));
                currencyRateId.AutoIncrement = true;
                currencyRateId.AutoIncrementSeed = -1;
                currencyRateId.AutoIncrementStep = -1;
                Columns.Add("FromCurrencyId", typeof(int));
                Columns.Add("ToCurrencyId", typeof(int));
                Columns.Add("AverageRate", typeof(double));
                Columns.Add("EndOfDayRate", typeof(double));
                Columns.Add("CurrencyRateDate", typeof(DateTime));
                Columns.Add("ModifiedDate", typeof(DateTime));
                PrimaryKey = new[] { Columns["CurrencyRateId"] };
            }

            public int Count => Rows.Count;

            public CurrencyRateRow this[int index] => (CurrencyRateRow)Rows[index];

            public CurrencyRateRow NewCurrencyRateRow() => (CurrencyRateRow)NewRow();

            public void AddCurrencyRateRow(CurrencyRateRow row) => Rows.Add(row);

            public CurrencyRateRow FindByCurrencyRateId(int currencyRateId) => (CurrencyRateRow)Rows.Find(currencyRateId);

            protected override Type GetRowType() => typeof(CurrencyRateRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CurrencyRateRow(builder);
        }

        public class CurrencyRateRow : DataRow
        {
            internal CurrencyRateRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int CurrencyRateId { get => (int)this["CurrencyRateId"]; set => this["CurrencyRateId"] = value; }
            public int FromCurrencyId { get => (int)this["FromCurrencyId"]; set => this["FromCurrencyId"] = value; }
            public int ToCurrencyId { get => (int)this["ToCurrencyId"]; set => this["ToCurrencyId"] = value; }
            public double AverageRate { get => (double)this["AverageRate"]; set => this["AverageRate"] = value; }
            public double EndOfDayRate { get => (double)this["EndOfDayRate"]; set => this["EndOfDayRate"] = value; }
            public DateTime CurrencyRateDate { get => (DateTime)this["CurrencyRateDate"]; set => this["CurrencyRateDate"] = value; }
            public DateTime ModifiedDate { get => (DateTime)this["ModifiedDate"]; set => this["ModifiedDate"] = value; }

            public CurrencyRow CurrencyRow { get => (CurrencyRow)GetParentRow("Currency_CurrencyRate"); set => SetParentRow(value, Table.DataSet.Relations["Currency_CurrencyRate"]); }
        }
    }
}
