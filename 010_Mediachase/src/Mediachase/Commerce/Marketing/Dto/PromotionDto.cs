using System;
using System.Data;

namespace Mediachase.Commerce.Marketing.Dto
{
    /// <summary>
    /// Typed DataSet of the promotions of the legacy marketing system: the Promotion table and the display names of
    /// each promotion by language (PromotionLanguage).
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class PromotionDto : DataSet
    {
        public PromotionDto()
        {
            DataSetName = "PromotionDto";
            Tables.Add(new PromotionDataTable());
            Tables.Add(new PromotionLanguageDataTable());
            Relations.Add("Promotion_PromotionLanguage", Promotion.Columns["PromotionId"], PromotionLanguage.Columns["PromotionId"]);
        }

        public PromotionDataTable Promotion => (PromotionDataTable)Tables["Promotion"];

        public PromotionLanguageDataTable PromotionLanguage => (PromotionLanguageDataTable)Tables["PromotionLanguage"];

        public class PromotionDataTable : TypedTableBase<PromotionRow>
        {
            public PromotionDataTable()
            {
                TableName = "Promotion";
                Columns.Add("PromotionId", typeof(int));
                Columns.Add("Name", typeof(string));
                Columns.Add("CampaignId", typeof(int));
                Columns.Add("Status", typeof(string));
                Columns.Add("StartDate", typeof(DateTime));
                Columns.Add("EndDate", typeof(DateTime));
                Columns.Add("PromotionGroup", typeof(string));
                Columns.Add("CouponCode", typeof(string));
                Columns.Add("OfferType", typeof(int));
                Columns.Add("OfferAmount", typeof(decimal));
                Columns.Add("CatalogName", typeof(string));
                Columns.Add("CatalogNodeCode", typeof(string));
                Columns.Add("CatalogEntryCode", typeof(string));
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

            /// <summary>Gets the campaign the promotion runs in; null when it is in none.</summary>
            public int? CampaignId => IsNull("CampaignId") ? null : (int)this["CampaignId"];

            /// <summary>Gets the status, one of the <see cref="PromotionStatus"/> values.</summary>
            public string Status => this["Status"] as string;

            /// <summary>Gets the first day the promotion runs; null when it runs from its creation.</summary>
            public DateTime? StartDate => IsNull("StartDate") ? null : (DateTime)this["StartDate"];

            /// <summary>Gets the moment the promotion ends; null when it does not end.</summary>
            public DateTime? EndDate => IsNull("EndDate") ? null : (DateTime)this["EndDate"];

            /// <summary>Gets the text of the promotion's group (<see cref="Marketing.PromotionGroup"/>).</summary>
            public string PromotionGroup => this["PromotionGroup"] as string;

            /// <summary>Gets the coupon code the customer must enter; null or empty when none is needed.</summary>
            public string CouponCode => this["CouponCode"] as string;

            /// <summary>Gets how the offer amount is taken, a <see cref="PromotionType"/>.</summary>
            public PromotionType OfferType => (PromotionType)(int)this["OfferType"];

            /// <summary>Gets the percentage, or the amount off each item.</summary>
            public decimal OfferAmount => (decimal)this["OfferAmount"];

            /// <summary>Gets the catalog an entry must be in; null when any catalog will do.</summary>
            public string CatalogName => this["CatalogName"] as string;

            /// <summary>Gets the node an entry must be in; null when any node will do.</summary>
            public string CatalogNodeCode => this["CatalogNodeCode"] as string;

            /// <summary>Gets the code of the one entry the promotion is for; null when it is for any entry.</summary>
            public string CatalogEntryCode => this["CatalogEntryCode"] as string;

            /// <summary>Gets the promotion's display names by language.</summary>
            public PromotionLanguageRow[] GetPromotionLanguageRows()
            {
                return Array.ConvertAll(GetChildRows("Promotion_PromotionLanguage"), row => (PromotionLanguageRow)row);
            }
        }

        public class PromotionLanguageDataTable : TypedTableBase<PromotionLanguageRow>
        {
            public PromotionLanguageDataTable()
            {
                TableName = "PromotionLanguage";
                Columns.Add("PromotionId", typeof(int));
                Columns.Add("LanguageCode", typeof(string));
                Columns.Add("DisplayName", typeof(string));
                PrimaryKey = new[] { Columns["PromotionId"], Columns["LanguageCode"] };
            }

            protected override Type GetRowType() => typeof(PromotionLanguageRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PromotionLanguageRow(builder);
        }

        public class PromotionLanguageRow : DataRow
        {
            internal PromotionLanguageRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string LanguageCode => this["LanguageCode"] as string;

            public string DisplayName => this["DisplayName"] as string;
        }
    }
}
