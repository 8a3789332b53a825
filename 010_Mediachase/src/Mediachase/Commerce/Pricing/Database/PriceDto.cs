using System;
using System.Data;

namespace Mediachase.Commerce.Pricing.Database
{
    /// <summary>
    /// Typed DataSet of price values.
    /// </summary>
    [Serializable]
    public class PriceDto : DataSet
    {
        public PriceDto()
        {
            DataSetName = "PriceDto";
            Tables.Add(new PriceDataTable());
        }

        public PriceDataTable Price => (PriceDataTable)Tables["Price"];

        public class PriceDataTable : TypedTableBase<PriceRow>
        {
            public PriceDataTable()
            {
                TableName = "Price";
                Columns.Add("CatalogEntryCode", typeof(string));
                Columns.Add("MarketId", typeof(string));
                Columns.Add("CurrencyCode", typeof(string));
                Columns.Add("PriceTypeId", typeof(int));
                Columns.Add("PriceCode", typeof(string));
                Columns.Add("ValidFrom", typeof(DateTime));
                Columns.Add("ValidUntil", typeof(DateTime));
                Columns.Add("MinQuantity", typeof(decimal));
                Columns.Add("UnitPrice", typeof(decimal));
            }

            public int Count => Rows.Count;

            public PriceRow this[int index] => (PriceRow)Rows[index];

            public PriceRow NewPriceRow() => (PriceRow)NewRow();

            public void AddPriceRow(PriceRow row) => Rows.Add(row);

            protected override Type GetRowType() => typeof(PriceRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PriceRow(builder);
        }

        public class PriceRow : DataRow
        {
            internal PriceRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string CatalogEntryCode { get => this["CatalogEntryCode"] as string; set => this["CatalogEntryCode"] = value; }
            public string MarketId { get => this["MarketId"] as string; set => this["MarketId"] = value; }
            public string CurrencyCode { get => this["CurrencyCode"] as string; set => this["CurrencyCode"] = value; }
            public int PriceTypeId { get => (int)this["PriceTypeId"]; set => this["PriceTypeId"] = value; }
            public string PriceCode { get => this["PriceCode"] as string; set => this["PriceCode"] = value; }
            public DateTime ValidFrom { get => (DateTime)this["ValidFrom"]; set => this["ValidFrom"] = value; }
            public DateTime ValidUntil { get => (DateTime)this["ValidUntil"]; set => this["ValidUntil"] = value; }
            public decimal MinQuantity { get => (decimal)this["MinQuantity"]; set => this["MinQuantity"] = value; }
            public decimal UnitPrice { get => (decimal)this["UnitPrice"]; set => this["UnitPrice"] = value; }

            public bool IsPriceCodeNull() => IsNull("PriceCode");

            public void SetPriceCodeNull() => this["PriceCode"] = DBNull.Value;

            public bool IsValidUntilNull() => IsNull("ValidUntil");

            public void SetValidUntilNull() => this["ValidUntil"] = DBNull.Value;
        }
    }
}
