using System;
using System.Data;

namespace Mediachase.Commerce.Orders.Dto
{
    /// <summary>
    /// Typed DataSet of payment methods: the PaymentMethod table and its child tables
    /// PaymentMethodParameter, ShippingPaymentRestriction and MarketPaymentMethods, related by
    /// PaymentMethodId. Columns are looked up by name, so copies made with Clone or Copy work the same.
    /// </summary>
    public class PaymentMethodDto : DataSet
    {
        private const string ParameterRelation = "PaymentMethod_PaymentMethodParameter";
        private const string RestrictionRelation = "PaymentMethod_ShippingPaymentRestriction";
        private const string MarketRelation = "PaymentMethod_MarketPaymentMethods";

        public PaymentMethodDto()
        {
            DataSetName = "PaymentMethodDto";
            Tables.Add(new PaymentMethodDataTable());
            Tables.Add(new PaymentMethodParameterDataTable());
            Tables.Add(new ShippingPaymentRestrictionDataTable());
            Tables.Add(new MarketPaymentMethodsDataTable());
            Relations.Add(ParameterRelation, PaymentMethod.PaymentMethodIdColumn, PaymentMethodParameter.PaymentMethodIdColumn, false);
            Relations.Add(RestrictionRelation, PaymentMethod.PaymentMethodIdColumn, ShippingPaymentRestriction.PaymentMethodIdColumn, false);
            Relations.Add(MarketRelation, PaymentMethod.PaymentMethodIdColumn, MarketPaymentMethods.PaymentMethodIdColumn, false);
        }

        public PaymentMethodDataTable PaymentMethod => (PaymentMethodDataTable)Tables["PaymentMethod"];

        public PaymentMethodParameterDataTable PaymentMethodParameter => (PaymentMethodParameterDataTable)Tables["PaymentMethodParameter"];

        public ShippingPaymentRestrictionDataTable ShippingPaymentRestriction => (ShippingPaymentRestrictionDataTable)Tables["ShippingPaymentRestriction"];

        public MarketPaymentMethodsDataTable MarketPaymentMethods => (MarketPaymentMethodsDataTable)Tables["MarketPaymentMethods"];

        public class PaymentMethodDataTable : TypedTableBase<PaymentMethodRow>
        {
            public PaymentMethodDataTable()
            {
                TableName = "PaymentMethod";
                Columns.Add("PaymentMethodId", typeof(Guid));
                Columns.Add("Name", typeof(string));
                Columns.Add("Description", typeof(string));
                Columns.Add("LanguageId", typeof(string));
                Columns.Add("SystemKeyword", typeof(string));
                Columns.Add("IsActive", typeof(bool));
                Columns.Add("IsDefault", typeof(bool));
                Columns.Add("ClassName", typeof(string));
                Columns.Add("PaymentImplementationClassName", typeof(string));
                Columns.Add("SupportsRecurring", typeof(bool));
                Columns.Add("Ordering", typeof(int));
                Columns.Add("Created", typeof(DateTime));
                Columns.Add("Modified", typeof(DateTime));
                PrimaryKey = new[] { Columns["PaymentMethodId"] };
            }

            public int Count => Rows.Count;

            public PaymentMethodRow this[int index] => (PaymentMethodRow)Rows[index];

            public DataColumn PaymentMethodIdColumn => Columns["PaymentMethodId"];
            public DataColumn NameColumn => Columns["Name"];
            public DataColumn DescriptionColumn => Columns["Description"];
            public DataColumn LanguageIdColumn => Columns["LanguageId"];
            public DataColumn SystemKeywordColumn => Columns["SystemKeyword"];
            public DataColumn IsActiveColumn => Columns["IsActive"];
            public DataColumn IsDefaultColumn => Columns["IsDefault"];
            public DataColumn ClassNameColumn => Columns["ClassName"];
            public DataColumn PaymentImplementationClassNameColumn => Columns["PaymentImplementationClassName"];
            public DataColumn SupportsRecurringColumn => Columns["SupportsRecurring"];
            public DataColumn OrderingColumn => Columns["Ordering"];
            public DataColumn CreatedColumn => Columns["Created"];
            public DataColumn ModifiedColumn => Columns["Modified"];

            public PaymentMethodRow NewPaymentMethodRow() => (PaymentMethodRow)NewRow();

            protected override Type GetRowType() => typeof(PaymentMethodRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PaymentMethodRow(builder);
        }

        public class PaymentMethodParameterDataTable : TypedTableBase<PaymentMethodParameterRow>
        {
            public PaymentMethodParameterDataTable()
            {
                TableName = "PaymentMethodParameter";
                Columns.Add("PaymentMethodId", typeof(Guid));
                Columns.Add("Parameter", typeof(string));
                Columns.Add("Value", typeof(string));
                PrimaryKey = new[] { Columns["PaymentMethodId"], Columns["Parameter"] };
            }

            public DataColumn PaymentMethodIdColumn => Columns["PaymentMethodId"];

            public PaymentMethodParameterRow NewPaymentMethodParameterRow() => (PaymentMethodParameterRow)NewRow();

            protected override Type GetRowType() => typeof(PaymentMethodParameterRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PaymentMethodParameterRow(builder);
        }

        public class ShippingPaymentRestrictionDataTable : TypedTableBase<ShippingPaymentRestrictionRow>
        {
            public ShippingPaymentRestrictionDataTable()
            {
                TableName = "ShippingPaymentRestriction";
                Columns.Add("PaymentMethodId", typeof(Guid));
                Columns.Add("ShippingMethodId", typeof(Guid));
                Columns.Add("RestrictShippingMethods", typeof(bool));
                PrimaryKey = new[] { Columns["PaymentMethodId"], Columns["ShippingMethodId"] };
            }

            public DataColumn PaymentMethodIdColumn => Columns["PaymentMethodId"];

            public ShippingPaymentRestrictionRow NewShippingPaymentRestrictionRow() => (ShippingPaymentRestrictionRow)NewRow();

            protected override Type GetRowType() => typeof(ShippingPaymentRestrictionRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ShippingPaymentRestrictionRow(builder);
        }

        public class MarketPaymentMethodsDataTable : TypedTableBase<MarketPaymentMethodsRow>
        {
            public MarketPaymentMethodsDataTable()
            {
                TableName = "MarketPaymentMethods";
                Columns.Add("MarketId", typeof(string));
                Columns.Add("PaymentMethodId", typeof(Guid));
                PrimaryKey = new[] { Columns["MarketId"], Columns["PaymentMethodId"] };
            }

            public DataColumn PaymentMethodIdColumn => Columns["PaymentMethodId"];

            public MarketPaymentMethodsRow NewMarketPaymentMethodsRow() => (MarketPaymentMethodsRow)NewRow();

            protected override Type GetRowType() => typeof(MarketPaymentMethodsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new MarketPaymentMethodsRow(builder);
        }

        public class PaymentMethodRow : DataRow
        {
            internal PaymentMethodRow(DataRowBuilder builder) : base(builder)
            {
            }

            public Guid PaymentMethodId { get => (Guid)this["PaymentMethodId"]; set => this["PaymentMethodId"] = value; }
            public string Name { get => this["Name"] as string; set => this["Name"] = value; }
            public string Description { get => this["Description"] as string; set => this["Description"] = value; }
            public string LanguageId { get => this["LanguageId"] as string; set => this["LanguageId"] = value; }
            public string SystemKeyword { get => this["SystemKeyword"] as string; set => this["SystemKeyword"] = value; }
            public bool IsActive { get => (bool)this["IsActive"]; set => this["IsActive"] = value; }
            public bool IsDefault { get => (bool)this["IsDefault"]; set => this["IsDefault"] = value; }
            public string ClassName { get => this["ClassName"] as string; set => this["ClassName"] = value; }
            public string PaymentImplementationClassName { get => this["PaymentImplementationClassName"] as string; set => this["PaymentImplementationClassName"] = value; }
            public bool SupportsRecurring { get => (bool)this["SupportsRecurring"]; set => this["SupportsRecurring"] = value; }
            public int Ordering { get => (int)this["Ordering"]; set => this["Ordering"] = value; }

            public PaymentMethodParameterRow[] GetPaymentMethodParameterRows() => (PaymentMethodParameterRow[])GetChildRows(ParameterRelation);

            public ShippingPaymentRestrictionRow[] GetShippingPaymentRestrictionRows() => (ShippingPaymentRestrictionRow[])GetChildRows(RestrictionRelation);

            public MarketPaymentMethodsRow[] GetMarketPaymentMethodsRows() => (MarketPaymentMethodsRow[])GetChildRows(MarketRelation);
        }

        public class PaymentMethodParameterRow : DataRow
        {
            internal PaymentMethodParameterRow(DataRowBuilder builder) : base(builder)
            {
            }

            public Guid PaymentMethodId { get => (Guid)this["PaymentMethodId"]; set => this["PaymentMethodId"] = value; }
            public string Parameter { get => this["Parameter"] as string; set => this["Parameter"] = value; }
            public string Value { get => this["Value"] as string; set => this["Value"] = value; }
        }

        public class ShippingPaymentRestrictionRow : DataRow
        {
            internal ShippingPaymentRestrictionRow(DataRowBuilder builder) : base(builder)
            {
            }

            public Guid PaymentMethodId { get => (Guid)this["PaymentMethodId"]; set => this["PaymentMethodId"] = value; }
            public Guid ShippingMethodId { get => (Guid)this["ShippingMethodId"]; set => this["ShippingMethodId"] = value; }
            public bool RestrictShippingMethods { get => (bool)this["RestrictShippingMethods"]; set => this["RestrictShippingMethods"] = value; }
        }

        public class MarketPaymentMethodsRow : DataRow
        {
            internal MarketPaymentMethodsRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string MarketId { get => this["MarketId"] as string; set => this["MarketId"] = value; }
            public Guid PaymentMethodId { get => (Guid)this["PaymentMethodId"]; set => this["PaymentMethodId"] = value; }
        }
    }
}
