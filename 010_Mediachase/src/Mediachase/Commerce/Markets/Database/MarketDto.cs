using System;
using System.Data;

namespace Mediachase.Commerce.Markets.Database
{
    /// <summary>
    /// Typed DataSet of markets with their currencies, languages and countries.
    /// </summary>
    [Serializable]
    public class MarketDto : DataSet
    {
        public MarketDto()
        {
            DataSetName = "MarketDto";
            Tables.Add(new MarketDataTable());
            Tables.Add(new MarketCurrenciesDataTable());
            Tables.Add(new MarketLanguagesDataTable());
            Tables.Add(new MarketCountriesDataTable());
            Relations.Add(new DataRelation("Market_MarketCurrencies", new[] { Market.Columns["MarketId"] }, new[] { MarketCurrencies.Columns["MarketId"] }));
            Relations.Add(new DataRelation("Market_MarketLanguages", new[] { Market.Columns["MarketId"] }, new[] { MarketLanguages.Columns["MarketId"] }));
            Relations.Add(new DataRelation("Market_MarketCountries", new[] { Market.Columns["MarketId"] }, new[] { MarketCountries.Columns["MarketId"] }));
        }

        public MarketDataTable Market => (MarketDataTable)Tables["Market"];

        public MarketCurrenciesDataTable MarketCurrencies => (MarketCurrenciesDataTable)Tables["MarketCurrencies"];

        public MarketLanguagesDataTable MarketLanguages => (MarketLanguagesDataTable)Tables["MarketLanguages"];

        public MarketCountriesDataTable MarketCountries => (MarketCountriesDataTable)Tables["MarketCountries"];

        public class MarketDataTable : TypedTableBase<MarketRow>
        {
            public MarketDataTable()
            {
                TableName = "Market";
                Columns.Add("MarketId", typeof(string));
                Columns.Add("IsEnabled", typeof(bool));
                Columns.Add("MarketName", typeof(string));
                Columns.Add("MarketDescription", typeof(string));
                Columns.Add("DefaultCurrencyCode", typeof(string));
                Columns.Add("DefaultLanguageCode", typeof(string));
                Columns.Add("PricesIncludeTax", typeof(bool));
                PrimaryKey = new[] { Columns["MarketId"] };
            }

            public int Count => Rows.Count;

            public MarketRow this[int index] => (MarketRow)Rows[index];

            public MarketRow NewMarketRow() => (MarketRow)NewRow();

            public void AddMarketRow(MarketRow row) => Rows.Add(row);

            public MarketRow FindByMarketId(string marketId) => (MarketRow)Rows.Find(marketId);

            protected override Type GetRowType() => typeof(MarketRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new MarketRow(builder);
        }

        public class MarketRow : DataRow
        {
            internal MarketRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string MarketId { get => this["MarketId"] as string; set => this["MarketId"] = value; }
            public bool IsEnabled { get => (bool)this["IsEnabled"]; set => this["IsEnabled"] = value; }
            public string MarketName { get => this["MarketName"] as string; set => this["MarketName"] = value; }
            public string MarketDescription { get => this["MarketDescription"] as string; set => this["MarketDescription"] = value; }
            public string DefaultCurrencyCode { get => this["DefaultCurrencyCode"] as string; set => this["DefaultCurrencyCode"] = value; }
            public string DefaultLanguageCode { get => this["DefaultLanguageCode"] as string; set => this["DefaultLanguageCode"] = value; }
            public bool PricesIncludeTax { get => (bool)this["PricesIncludeTax"]; set => this["PricesIncludeTax"] = value; }

            public MarketCurrenciesRow[] GetMarketCurrenciesRows() => Array.ConvertAll(GetChildRows("Market_MarketCurrencies"), r => (MarketCurrenciesRow)r);

            public MarketLanguagesRow[] GetMarketLanguagesRows() => Array.ConvertAll(GetChildRows("Market_MarketLanguages"), r => (MarketLanguagesRow)r);

            public MarketCountriesRow[] GetMarketCountriesRows() => Array.ConvertAll(GetChildRows("Market_MarketCountries"), r => (MarketCountriesRow)r);
        }

        public class MarketCurrenciesDataTable : TypedTableBase<MarketCurrenciesRow>
        {
            public MarketCurrenciesDataTable()
            {
                TableName = "MarketCurrencies";
                Columns.Add("MarketId", typeof(string));
                Columns.Add("CurrencyCode", typeof(string));
            }

            public int Count => Rows.Count;

            public MarketCurrenciesRow this[int index] => (MarketCurrenciesRow)Rows[index];

            public MarketCurrenciesRow NewMarketCurrenciesRow() => (MarketCurrenciesRow)NewRow();

            public void AddMarketCurrenciesRow(MarketCurrenciesRow row) => Rows.Add(row);

            protected override Type GetRowType() => typeof(MarketCurrenciesRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new MarketCurrenciesRow(builder);
        }

        public class MarketCurrenciesRow : DataRow
        {
            internal MarketCurrenciesRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string MarketId { get => this["MarketId"] as string; set => this["MarketId"] = value; }
            public string CurrencyCode { get => this["CurrencyCode"] as string; set => this["CurrencyCode"] = value; }
        }

        public class MarketLanguagesDataTable : TypedTableBase<MarketLanguagesRow>
        {
            public MarketLanguagesDataTable()
            {
                TableName = "MarketLanguages";
                Columns.Add("MarketId", typeof(string));
                Columns.Add("LanguageCode", typeof(string));
            }

            public int Count => Rows.Count;

            public MarketLanguagesRow this[int index] => (MarketLanguagesRow)Rows[index];

            public MarketLanguagesRow NewMarketLanguagesRow() => (MarketLanguagesRow)NewRow();

            public void AddMarketLanguagesRow(MarketLanguagesRow row) => Rows.Add(row);

            protected override Type GetRowType() => typeof(MarketLanguagesRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new MarketLanguagesRow(builder);
        }

        public class MarketLanguagesRow : DataRow
        {
            internal MarketLanguagesRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string MarketId { get => this["MarketId"] as string; set => this["MarketId"] = value; }
            public string LanguageCode { get => this["LanguageCode"] as string; set => this["LanguageCode"] = value; }
        }

        public class MarketCountriesDataTable : TypedTableBase<MarketCountriesRow>
        {
            public MarketCountriesDataTable()
            {
                TableName = "MarketCountries";
                Columns.Add("MarketId", typeof(string));
                Columns.Add("CountryCode", typeof(string));
            }

            public int Count => Rows.Count;

            public MarketCountriesRow this[int index] => (MarketCountriesRow)Rows[index];

            public MarketCountriesRow NewMarketCountriesRow() => (MarketCountriesRow)NewRow();

            public void AddMarketCountriesRow(MarketCountriesRow row) => Rows.Add(row);

            protected override Type GetRowType() => typeof(MarketCountriesRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new MarketCountriesRow(builder);
        }

        public class MarketCountriesRow : DataRow
        {
            internal MarketCountriesRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string MarketId { get => this["MarketId"] as string; set => this["MarketId"] = value; }
            public string CountryCode { get => this["CountryCode"] as string; set => this["CountryCode"] = value; }
        }
    }
}
