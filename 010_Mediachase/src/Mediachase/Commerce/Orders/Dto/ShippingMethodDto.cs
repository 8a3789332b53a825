using System;
using System.Data;

namespace Mediachase.Commerce.Orders.Dto
{
    /// <summary>
    /// Typed DataSet of shipping methods: the ShippingOption table (the provider plug-ins) with its
    /// ShippingMethod rows, each method's country, region, payment and market restrictions, and the
    /// Package table. Columns are looked up by name, so copies made with Clone or Copy work the same.
    /// </summary>
    public class ShippingMethodDto : DataSet
    {
        private const string OptionRelation = "ShippingOption_ShippingMethod";
        private const string CountryRelation = "ShippingMethod_ShippingCountry";
        private const string RegionRelation = "ShippingMethod_ShippingRegion";
        private const string RestrictionRelation = "ShippingMethod_ShippingPaymentRestriction";
        private const string MarketRelation = "ShippingMethod_MarketShippingMethods";

        public ShippingMethodDto()
        {
            DataSetName = "ShippingMethodDto";
            Tables.Add(new ShippingOptionDataTable());
            Tables.Add(new ShippingMethodDataTable());
            Tables.Add(new ShippingCountryDataTable());
            Tables.Add(new ShippingRegionDataTable());
            Tables.Add(new ShippingPaymentRestrictionDataTable());
            Tables.Add(new MarketShippingMethodsDataTable());
            Tables.Add(new PackageDataTable());
            var methodId = ShippingMethod.Columns["ShippingMethodId"];
            Relations.Add(OptionRelation, ShippingOption.Columns["ShippingOptionId"], ShippingMethod.Columns["ShippingOptionId"], false);
            Relations.Add(CountryRelation, methodId, ShippingCountry.Columns["ShippingMethodId"], false);
            Relations.Add(RegionRelation, methodId, ShippingRegion.Columns["ShippingMethodId"], false);
            Relations.Add(RestrictionRelation, methodId, ShippingPaymentRestriction.Columns["ShippingMethodId"], false);
            Relations.Add(MarketRelation, methodId, MarketShippingMethods.Columns["ShippingMethodId"], false);
        }

        public ShippingOptionDataTable ShippingOption => (ShippingOptionDataTable)Tables["ShippingOption"];

        public ShippingMethodDataTable ShippingMethod => (ShippingMethodDataTable)Tables["ShippingMethod"];

        public ShippingCountryDataTable ShippingCountry => (ShippingCountryDataTable)Tables["ShippingCountry"];

        public ShippingRegionDataTable ShippingRegion => (ShippingRegionDataTable)Tables["ShippingRegion"];

        public ShippingPaymentRestrictionDataTable ShippingPaymentRestriction => (ShippingPaymentRestrictionDataTable)Tables["ShippingPaymentRestriction"];

        public MarketShippingMethodsDataTable MarketShippingMethods => (MarketShippingMethodsDataTable)Tables["MarketShippingMethods"];

        public PackageDataTable Package => (PackageDataTable)Tables["Package"];

        public class ShippingOptionDataTable : TypedTableBase<ShippingOptionRow>
        {
            public ShippingOptionDataTable()
            {
                TableName = "ShippingOption";
                Columns.Add("ShippingOptionId", typeof(Guid));
                Columns.Add("Name", typeof(string));
                Columns.Add("ClassName", typeof(string));
                PrimaryKey = new[] { Columns["ShippingOptionId"] };
            }

            public int Count => Rows.Count;

            protected override Type GetRowType() => typeof(ShippingOptionRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ShippingOptionRow(builder);
        }

        public class ShippingMethodDataTable : TypedTableBase<ShippingMethodRow>
        {
            public ShippingMethodDataTable()
            {
                TableName = "ShippingMethod";
                Columns.Add("ShippingMethodId", typeof(Guid));
                Columns.Add("ShippingOptionId", typeof(Guid));
                Columns.Add("LanguageId", typeof(string));
                Columns.Add("Name", typeof(string));
                Columns.Add("DisplayName", typeof(string));
                Columns.Add("BasePrice", typeof(decimal));
                Columns.Add("Currency", typeof(string));
                Columns.Add("IsActive", typeof(bool));
                Columns.Add("IsDefault", typeof(bool));
                Columns.Add("Ordering", typeof(int));
                PrimaryKey = new[] { Columns["ShippingMethodId"] };
            }

            public int Count => Rows.Count;

            public ShippingMethodRow this[int index] => (ShippingMethodRow)Rows[index];

            public ShippingMethodRow FindByShippingMethodId(Guid shippingMethodId) => (ShippingMethodRow)Rows.Find(shippingMethodId);

            protected override Type GetRowType() => typeof(ShippingMethodRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ShippingMethodRow(builder);
        }

        public class ShippingCountryDataTable : TypedTableBase<ShippingCountryRow>
        {
            public ShippingCountryDataTable()
            {
                TableName = "ShippingCountry";
                Columns.Add("ShippingMethodId", typeof(Guid));
                Columns.Add("CountryId", typeof(int));
                PrimaryKey = new[] { Columns["ShippingMethodId"], Columns["CountryId"] };
            }

            public ShippingCountryRow NewShippingCountryRow() => (ShippingCountryRow)NewRow();

            protected override Type GetRowType() => typeof(ShippingCountryRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ShippingCountryRow(builder);
        }

        public class ShippingRegionDataTable : TypedTableBase<ShippingRegionRow>
        {
            public ShippingRegionDataTable()
            {
                TableName = "ShippingRegion";
                Columns.Add("ShippingMethodId", typeof(Guid));
                Columns.Add("StateProvinceId", typeof(int));
                PrimaryKey = new[] { Columns["ShippingMethodId"], Columns["StateProvinceId"] };
            }

            public ShippingRegionRow NewShippingRegionRow() => (ShippingRegionRow)NewRow();

            protected override Type GetRowType() => typeof(ShippingRegionRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ShippingRegionRow(builder);
        }

        public class ShippingPaymentRestrictionDataTable : TypedTableBase<ShippingPaymentRestrictionRow>
        {
            public ShippingPaymentRestrictionDataTable()
            {
                TableName = "ShippingPaymentRestriction";
                Columns.Add("ShippingMethodId", typeof(Guid));
                Columns.Add("PaymentMethodId", typeof(Guid));
                Columns.Add("RestrictShippingMethods", typeof(bool));
                PrimaryKey = new[] { Columns["ShippingMethodId"], Columns["PaymentMethodId"] };
            }

            public ShippingPaymentRestrictionRow NewShippingPaymentRestrictionRow() => (ShippingPaymentRestrictionRow)NewRow();

            protected override Type GetRowType() => typeof(ShippingPaymentRestrictionRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ShippingPaymentRestrictionRow(builder);
        }

        public class MarketShippingMethodsDataTable : TypedTableBase<MarketShippingMethodsRow>
        {
            public MarketShippingMethodsDataTable()
            {
                TableName = "MarketShippingMethods";
                Columns.Add("MarketId", typeof(string));
                Columns.Add("ShippingMethodId", typeof(Guid));
                PrimaryKey = new[] { Columns["MarketId"], Columns["ShippingMethodId"] };
            }

            public MarketShippingMethodsRow NewMarketShippingMethodsRow() => (MarketShippingMethodsRow)NewRow();

            protected override Type GetRowType() => typeof(MarketShippingMethodsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new MarketShippingMethodsRow(builder);
        }

        public class PackageDataTable : TypedTableBase<PackageRow>
        {
            public PackageDataTable()
            {
                TableName = "Package";
                var id = Columns.Add("PackageId", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                Columns.Add("Name", typeof(string));
                Columns.Add("Description", typeof(string));
                Columns.Add("Width", typeof(double));
                Columns.Add("Height", typeof(double));
                Columns.Add("Length", typeof(double));
            }

            public int Count => Rows.Count;

            public PackageRow this[int index] => (PackageRow)Rows[index];

            public PackageRow NewPackageRow() => (PackageRow)NewRow();

            protected override Type GetRowType() => typeof(PackageRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PackageRow(builder);
        }

        public class ShippingOptionRow : DataRow
        {
            internal ShippingOptionRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string ClassName { get => this["ClassName"] as string; set => this["ClassName"] = value; }
        }

        public class ShippingMethodRow : DataRow
        {
            internal ShippingMethodRow(DataRowBuilder builder) : base(builder)
            {
            }

            public Guid ShippingMethodId { get => (Guid)this["ShippingMethodId"]; set => this["ShippingMethodId"] = value; }
            public string DisplayName { get => this["DisplayName"] as string; set => this["DisplayName"] = value; }
            public decimal BasePrice { get => (decimal)this["BasePrice"]; set => this["BasePrice"] = value; }
            public string Currency { get => this["Currency"] as string; set => this["Currency"] = value; }
            public bool IsDefault { get => (bool)this["IsDefault"]; set => this["IsDefault"] = value; }
            public int Ordering { get => (int)this["Ordering"]; set => this["Ordering"] = value; }

            /// <summary>
            /// Gets the shipping option (provider plug-in) the method belongs to.
            /// </summary>
            public ShippingOptionRow ShippingOptionRow => (ShippingOptionRow)GetParentRow(OptionRelation);

            public bool IsOrderingNull() => IsNull("Ordering");

            public ShippingCountryRow[] GetShippingCountryRows() => (ShippingCountryRow[])GetChildRows(CountryRelation);

            public ShippingRegionRow[] GetShippingRegionRows() => (ShippingRegionRow[])GetChildRows(RegionRelation);

            public ShippingPaymentRestrictionRow[] GetShippingPaymentRestrictionRows() => (ShippingPaymentRestrictionRow[])GetChildRows(RestrictionRelation);

            public MarketShippingMethodsRow[] GetMarketShippingMethodsRows() => (MarketShippingMethodsRow[])GetChildRows(MarketRelation);

            public string Name { get => this["Name"] as string; set => this["Name"] = value; }
        }

        public class ShippingCountryRow : DataRow
        {
            internal ShippingCountryRow(DataRowBuilder builder) : base(builder)
            {
            }

            public Guid ShippingMethodId { get => (Guid)this["ShippingMethodId"]; set => this["ShippingMethodId"] = value; }
            public int CountryId { get => (int)this["CountryId"]; set => this["CountryId"] = value; }
        }

        public class ShippingRegionRow : DataRow
        {
            internal ShippingRegionRow(DataRowBuilder builder) : base(builder)
            {
            }

            public Guid ShippingMethodId { get => (Guid)this["ShippingMethodId"]; set => this["ShippingMethodId"] = value; }
            public int StateProvinceId { get => (int)this["StateProvinceId"]; set => this["StateProvinceId"] = value; }
        }

        public class ShippingPaymentRestrictionRow : DataRow
        {
            internal ShippingPaymentRestrictionRow(DataRowBuilder builder) : base(builder)
            {
            }

            public Guid ShippingMethodId { get => (Guid)this["ShippingMethodId"]; set => this["ShippingMethodId"] = value; }
            public Guid PaymentMethodId { get => (Guid)this["PaymentMethodId"]; set => this["PaymentMethodId"] = value; }
            public bool RestrictShippingMethods { get => (bool)this["RestrictShippingMethods"]; set => this["RestrictShippingMethods"] = value; }
        }

        public class MarketShippingMethodsRow : DataRow
        {
            internal MarketShippingMethodsRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string MarketId { get => this["MarketId"] as string; set => this["MarketId"] = value; }
            public Guid ShippingMethodId { get => (Guid)this["ShippingMethodId"]; set => this["ShippingMethodId"] = value; }
        }

        public class PackageRow : DataRow
        {
            internal PackageRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string Name { get => this["Name"] as string; set => this["Name"] = value; }
            public string Description { get => this["Description"] as string; set => this["Description"] = value; }
            public double Width { get => (double)this["Width"]; set => this["Width"] = value; }
            public double Height { get => (double)this["Height"]; set => this["Height"] = value; }
            public double Length { get => (double)this["Length"]; set => this["Length"] = value; }

            public bool IsDescriptionNull() => IsNull("Description");
            public bool IsWidthNull() => IsNull("Width");
            public bool IsHeightNull() => IsNull("Height");
            public bool IsLengthNull() => IsNull("Length");
            public void SetWidthNull() => this["Width"] = DBNull.Value;
            public void SetHeightNull() => this["Height"] = DBNull.Value;
            public void SetLengthNull() => this["Length"] = DBNull.Value;
        }
    }
}
