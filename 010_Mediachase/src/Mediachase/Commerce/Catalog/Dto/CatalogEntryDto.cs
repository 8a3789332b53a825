using System;
using System.Data;
using System.Linq.Expressions;

namespace Mediachase.Commerce.Catalog.Dto
{
    /// <summary>
    /// Typed DataSet of catalog entries with their variation data, SEO rows, assets, associations, node relations, sale prices and merchants.
    /// </summary>
    [Serializable]
    public class CatalogEntryDto : DataSet
    {
        public CatalogEntryDto()
        {
            DataSetName = "CatalogEntryDto";
            Tables.Add(new CatalogEntryDataTable());
            Tables.Add(new CatalogItemSeoDataTable());
            Tables.Add(new VariationDataTable());
            Tables.Add(new CatalogItemAssetDataTable());
            Tables.Add(new CatalogAssociationDataTable());
            Tables.Add(new NodeEntryRelationDataTable());
            Tables.Add(new SalePriceDataTable());
            Tables.Add(new MerchantDataTable());
            Relations.Add(new DataRelation("CatalogEntry_CatalogItemSeo", new[] { CatalogEntry.Columns["CatalogEntryId"] }, new[] { CatalogItemSeo.Columns["CatalogEntryId"] }));
            Relations.Add(new DataRelation("CatalogEntry_Variation", new[] { CatalogEntry.Columns["CatalogEntryId"] }, new[] { Variation.Columns["CatalogEntryId"] }));
            Relations.Add(new DataRelation("CatalogEntry_CatalogItemAsset", new[] { CatalogEntry.Columns["CatalogEntryId"] }, new[] { CatalogItemAsset.Columns["CatalogEntryId"] }));
            Relations.Add(new DataRelation("CatalogEntry_CatalogAssociation", new[] { CatalogEntry.Columns["CatalogEntryId"] }, new[] { CatalogAssociation.Columns["CatalogEntryId"] }));
            Relations.Add(new DataRelation("CatalogEntry_NodeEntryRelation", new[] { CatalogEntry.Columns["CatalogEntryId"] }, new[] { NodeEntryRelation.Columns["CatalogEntryId"] }));
            Relations.Add(new DataRelation("CatalogEntry_SalePrice", new[] { CatalogEntry.Columns["Code"] }, new[] { SalePrice.Columns["ItemCode"] }, false));
        }

        public CatalogEntryDataTable CatalogEntry => (CatalogEntryDataTable)Tables["CatalogEntry"];

        public CatalogItemSeoDataTable CatalogItemSeo => (CatalogItemSeoDataTable)Tables["CatalogItemSeo"];

        public VariationDataTable Variation => (VariationDataTable)Tables["Variation"];

        public CatalogItemAssetDataTable CatalogItemAsset => (CatalogItemAssetDataTable)Tables["CatalogItemAsset"];

        public CatalogAssociationDataTable CatalogAssociation => (CatalogAssociationDataTable)Tables["CatalogAssociation"];

        public NodeEntryRelationDataTable NodeEntryRelation => (NodeEntryRelationDataTable)Tables["NodeEntryRelation"];

        public SalePriceDataTable SalePrice => (SalePriceDataTable)Tables["SalePrice"];

        public MerchantDataTable Merchant => (MerchantDataTable)Tables["Merchant"];

        public class CatalogEntryDataTable : TypedTableBase<CatalogEntryRow>
        {
            public CatalogEntryDataTable()
            {
                TableName = "CatalogEntry";
                var catalogEntryId = Columns.Add("CatalogEntryId", typeof(int));
                catalogEntryId.AutoIncrement = true;
                catalogEntryId.AutoIncrementSeed = -1;
                catalogEntryId.AutoIncrementStep = -1;
                Columns.Add("CatalogId", typeof(int));
                Columns.Add("MetaClassId", typeof(int));
                Columns.Add("Name", typeof(string));
                Columns.Add("StartDate", typeof(DateTime));
                Columns.Add("EndDate", typeof(DateTime));
                Columns.Add("IsActive", typeof(bool));
                Columns.Add("ClassTypeId", typeof(string));
                Columns.Add("Code", typeof(string));
                Columns.Add("TemplateName", typeof(string));
                Columns.Add("ContentGuid", typeof(Guid));
                PrimaryKey = new[] { Columns["CatalogEntryId"] };
            }

            public int Count => Rows.Count;

            public CatalogEntryRow this[int index] => (CatalogEntryRow)Rows[index];

            public DataColumn CatalogEntryIdColumn => Columns["CatalogEntryId"];

            public DataColumn CatalogIdColumn => Columns["CatalogId"];

            public DataColumn CodeColumn => Columns["Code"];

            public DataColumn ContentGuidColumn => Columns["ContentGuid"];

            public CatalogEntryRow NewCatalogEntryRow() => (CatalogEntryRow)NewRow();

            public void AddCatalogEntryRow(CatalogEntryRow row) => Rows.Add(row);

            public CatalogEntryRow FindByCatalogEntryId(int catalogEntryId) => (CatalogEntryRow)Rows.Find(catalogEntryId);

            protected override Type GetRowType() => typeof(CatalogEntryRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CatalogEntryRow(builder);
        }

        public class CatalogEntryRow : DataRow
        {
            internal CatalogEntryRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int CatalogEntryId { get => (int)this["CatalogEntryId"]; set => this["CatalogEntryId"] = value; }
            public int CatalogId { get => (int)this["CatalogId"]; set => this["CatalogId"] = value; }
            public int MetaClassId { get => (int)this["MetaClassId"]; set => this["MetaClassId"] = value; }
            public string Name { get => this["Name"] as string; set => this["Name"] = value; }
            public DateTime StartDate { get => (DateTime)this["StartDate"]; set => this["StartDate"] = value; }
            public DateTime EndDate { get => (DateTime)this["EndDate"]; set => this["EndDate"] = value; }
            public bool IsActive { get => (bool)this["IsActive"]; set => this["IsActive"] = value; }
            public string ClassTypeId { get => this["ClassTypeId"] as string; set => this["ClassTypeId"] = value; }
            public string Code { get => this["Code"] as string; set => this["Code"] = value; }
            public string TemplateName { get => this["TemplateName"] as string; set => this["TemplateName"] = value; }
            public Guid ContentGuid { get => (Guid)this["ContentGuid"]; set => this["ContentGuid"] = value; }

            public CatalogItemSeoRow[] GetCatalogItemSeoRows() => Array.ConvertAll(GetChildRows("CatalogEntry_CatalogItemSeo"), r => (CatalogItemSeoRow)r);

            public VariationRow[] GetVariationRows() => Array.ConvertAll(GetChildRows("CatalogEntry_Variation"), r => (VariationRow)r);

            public CatalogItemAssetRow[] GetCatalogItemAssetRows() => Array.ConvertAll(GetChildRows("CatalogEntry_CatalogItemAsset"), r => (CatalogItemAssetRow)r);

            public CatalogAssociationRow[] GetCatalogAssociationRows() => Array.ConvertAll(GetChildRows("CatalogEntry_CatalogAssociation"), r => (CatalogAssociationRow)r);

            public NodeEntryRelationRow[] GetNodeEntryRelationRows() => Array.ConvertAll(GetChildRows("CatalogEntry_NodeEntryRelation"), r => (NodeEntryRelationRow)r);

            public SalePriceRow[] GetSalePriceRows() => Array.ConvertAll(GetChildRows("CatalogEntry_SalePrice"), r => (SalePriceRow)r);

            /// <summary>
            /// The columns of the row, as expressions for the typed row accessors.
            /// </summary>
            public static class Properties
            {
                public static readonly Expression<Func<CatalogEntryRow, int>> CatalogEntryId = row => row.CatalogEntryId;
                public static readonly Expression<Func<CatalogEntryRow, int>> CatalogId = row => row.CatalogId;
                public static readonly Expression<Func<CatalogEntryRow, int>> MetaClassId = row => row.MetaClassId;
                public static readonly Expression<Func<CatalogEntryRow, string>> Name = row => row.Name;
                public static readonly Expression<Func<CatalogEntryRow, DateTime>> StartDate = row => row.StartDate;
                public static readonly Expression<Func<CatalogEntryRow, DateTime>> EndDate = row => row.EndDate;
                public static readonly Expression<Func<CatalogEntryRow, bool>> IsActive = row => row.IsActive;
                public static readonly Expression<Func<CatalogEntryRow, string>> ClassTypeId = row => row.ClassTypeId;
                public static readonly Expression<Func<CatalogEntryRow, string>> Code = row => row.Code;
                public static readonly Expression<Func<CatalogEntryRow, string>> TemplateName = row => row.TemplateName;
                public static readonly Expression<Func<CatalogEntryRow, Guid>> ContentGuid = row => row.ContentGuid;
            }
        }

        public class CatalogItemSeoDataTable : TypedTableBase<CatalogItemSeoRow>
        {
            public CatalogItemSeoDataTable()
            {
                TableName = "CatalogItemSeo";
                Columns.Add("LanguageCode", typeof(string));
                Columns.Add("CatalogEntryId", typeof(int));
                Columns.Add("CatalogNodeId", typeof(int));
                Columns.Add("Uri", typeof(string));
                Columns.Add("Title", typeof(string));
                Columns.Add("Description", typeof(string));
                Columns.Add("Keywords", typeof(string));
                Columns.Add("UriSegment", typeof(string));
                PrimaryKey = new[] { Columns["LanguageCode"], Columns["Uri"] };
            }

            public int Count => Rows.Count;

            public CatalogItemSeoRow this[int index] => (CatalogItemSeoRow)Rows[index];

            public CatalogItemSeoRow NewCatalogItemSeoRow() => (CatalogItemSeoRow)NewRow();

            public void AddCatalogItemSeoRow(CatalogItemSeoRow row) => Rows.Add(row);

            public CatalogItemSeoRow FindByLanguageCodeUri(string languageCode, string uri) => (CatalogItemSeoRow)Rows.Find(new object[] { languageCode, uri });

            protected override Type GetRowType() => typeof(CatalogItemSeoRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CatalogItemSeoRow(builder);
        }

        public class CatalogItemSeoRow : DataRow
        {
            internal CatalogItemSeoRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string LanguageCode { get => this["LanguageCode"] as string; set => this["LanguageCode"] = value; }
            public int CatalogEntryId { get => (int)this["CatalogEntryId"]; set => this["CatalogEntryId"] = value; }
            public int CatalogNodeId { get => (int)this["CatalogNodeId"]; set => this["CatalogNodeId"] = value; }
            public string Uri { get => this["Uri"] as string; set => this["Uri"] = value; }
            public string Title { get => this["Title"] as string; set => this["Title"] = value; }
            public string Description { get => this["Description"] as string; set => this["Description"] = value; }
            public string Keywords { get => this["Keywords"] as string; set => this["Keywords"] = value; }
            public string UriSegment { get => this["UriSegment"] as string; set => this["UriSegment"] = value; }

            public CatalogEntryRow CatalogEntryRow { get => (CatalogEntryRow)GetParentRow("CatalogEntry_CatalogItemSeo"); set => SetParentRow(value, Table.DataSet.Relations["CatalogEntry_CatalogItemSeo"]); }

            /// <summary>
            /// The columns of the row, as expressions for the typed row accessors.
            /// </summary>
            public static class Properties
            {
                public static readonly Expression<Func<CatalogItemSeoRow, string>> LanguageCode = row => row.LanguageCode;
                public static readonly Expression<Func<CatalogItemSeoRow, int>> CatalogEntryId = row => row.CatalogEntryId;
                public static readonly Expression<Func<CatalogItemSeoRow, int>> CatalogNodeId = row => row.CatalogNodeId;
                public static readonly Expression<Func<CatalogItemSeoRow, string>> Uri = row => row.Uri;
                public static readonly Expression<Func<CatalogItemSeoRow, string>> Title = row => row.Title;
                public static readonly Expression<Func<CatalogItemSeoRow, string>> Description = row => row.Description;
                public static readonly Expression<Func<CatalogItemSeoRow, string>> Keywords = row => row.Keywords;
                public static readonly Expression<Func<CatalogItemSeoRow, string>> UriSegment = row => row.UriSegment;
            }
        }

        public class VariationDataTable : TypedTableBase<VariationRow>
        {
            public VariationDataTable()
            {
                TableName = "Variation";
                Columns.Add("CatalogEntryId", typeof(int));
                Columns.Add("ListPrice", typeof(decimal));
                Columns.Add("TaxCategoryId", typeof(int));
                Columns.Add("TrackInventory", typeof(bool));
                Columns.Add("MerchantId", typeof(Guid));
                Columns.Add("WarehouseId", typeof(int));
                Columns.Add("Weight", typeof(double));
                Columns.Add("PackageId", typeof(int));
                Columns.Add("MinQuantity", typeof(decimal));
                Columns.Add("MaxQuantity", typeof(decimal));
                Columns.Add("Length", typeof(double));
                Columns.Add("Height", typeof(double));
                Columns.Add("Width", typeof(double));
                PrimaryKey = new[] { Columns["CatalogEntryId"] };
            }

            public int Count => Rows.Count;

            public VariationRow this[int index] => (VariationRow)Rows[index];

            public VariationRow NewVariationRow() => (VariationRow)NewRow();

            public void AddVariationRow(VariationRow row) => Rows.Add(row);

            public VariationRow FindByCatalogEntryId(int catalogEntryId) => (VariationRow)Rows.Find(catalogEntryId);

            protected override Type GetRowType() => typeof(VariationRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new VariationRow(builder);
        }

        public class VariationRow : DataRow
        {
            internal VariationRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int CatalogEntryId { get => (int)this["CatalogEntryId"]; set => this["CatalogEntryId"] = value; }
            public decimal ListPrice { get => (decimal)this["ListPrice"]; set => this["ListPrice"] = value; }
            public int TaxCategoryId { get => (int)this["TaxCategoryId"]; set => this["TaxCategoryId"] = value; }
            public bool TrackInventory { get => (bool)this["TrackInventory"]; set => this["TrackInventory"] = value; }
            public Guid MerchantId { get => (Guid)this["MerchantId"]; set => this["MerchantId"] = value; }
            public int WarehouseId { get => (int)this["WarehouseId"]; set => this["WarehouseId"] = value; }
            public double Weight { get => (double)this["Weight"]; set => this["Weight"] = value; }
            public int PackageId { get => (int)this["PackageId"]; set => this["PackageId"] = value; }
            public decimal MinQuantity { get => (decimal)this["MinQuantity"]; set => this["MinQuantity"] = value; }
            public decimal MaxQuantity { get => (decimal)this["MaxQuantity"]; set => this["MaxQuantity"] = value; }
            public double Length { get => (double)this["Length"]; set => this["Length"] = value; }
            public double Height { get => (double)this["Height"]; set => this["Height"] = value; }
            public double Width { get => (double)this["Width"]; set => this["Width"] = value; }

            public CatalogEntryRow CatalogEntryRow { get => (CatalogEntryRow)GetParentRow("CatalogEntry_Variation"); set => SetParentRow(value, Table.DataSet.Relations["CatalogEntry_Variation"]); }

            /// <summary>
            /// The columns of the row, as expressions for the typed row accessors.
            /// </summary>
            public static class Properties
            {
                public static readonly Expression<Func<VariationRow, int>> CatalogEntryId = row => row.CatalogEntryId;
                public static readonly Expression<Func<VariationRow, decimal>> ListPrice = row => row.ListPrice;
                public static readonly Expression<Func<VariationRow, int>> TaxCategoryId = row => row.TaxCategoryId;
                public static readonly Expression<Func<VariationRow, bool>> TrackInventory = row => row.TrackInventory;
                public static readonly Expression<Func<VariationRow, Guid>> MerchantId = row => row.MerchantId;
                public static readonly Expression<Func<VariationRow, int>> WarehouseId = row => row.WarehouseId;
                public static readonly Expression<Func<VariationRow, double>> Weight = row => row.Weight;
                public static readonly Expression<Func<VariationRow, int>> PackageId = row => row.PackageId;
                public static readonly Expression<Func<VariationRow, decimal>> MinQuantity = row => row.MinQuantity;
                public static readonly Expression<Func<VariationRow, decimal>> MaxQuantity = row => row.MaxQuantity;
                public static readonly Expression<Func<VariationRow, double>> Length = row => row.Length;
                public static readonly Expression<Func<VariationRow, double>> Height = row => row.Height;
                public static readonly Expression<Func<VariationRow, double>> Width = row => row.Width;
            }
        }

        public class CatalogItemAssetDataTable : TypedTableBase<CatalogItemAssetRow>
        {
            public CatalogItemAssetDataTable()
            {
                TableName = "CatalogItemAsset";
                Columns.Add("CatalogEntryId", typeof(int));
                Columns.Add("AssetType", typeof(string));
                Columns.Add("AssetKey", typeof(string));
                Columns.Add("GroupName", typeof(string));
                Columns.Add("SortOrder", typeof(int));
                PrimaryKey = new[] { Columns["CatalogEntryId"], Columns["AssetType"], Columns["AssetKey"] };
            }

            public int Count => Rows.Count;

            public CatalogItemAssetRow this[int index] => (CatalogItemAssetRow)Rows[index];

            public CatalogItemAssetRow NewCatalogItemAssetRow() => (CatalogItemAssetRow)NewRow();

            public void AddCatalogItemAssetRow(CatalogItemAssetRow row) => Rows.Add(row);

            public CatalogItemAssetRow FindByCatalogEntryIdAssetTypeAssetKey(int catalogEntryId, string assetType, string assetKey) => (CatalogItemAssetRow)Rows.Find(new object[] { catalogEntryId, assetType, assetKey });

            protected override Type GetRowType() => typeof(CatalogItemAssetRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CatalogItemAssetRow(builder);
        }

        public class CatalogItemAssetRow : DataRow
        {
            internal CatalogItemAssetRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int CatalogEntryId { get => (int)this["CatalogEntryId"]; set => this["CatalogEntryId"] = value; }
            public string AssetType { get => this["AssetType"] as string; set => this["AssetType"] = value; }
            public string AssetKey { get => this["AssetKey"] as string; set => this["AssetKey"] = value; }
            public string GroupName { get => this["GroupName"] as string; set => this["GroupName"] = value; }
            public int SortOrder { get => (int)this["SortOrder"]; set => this["SortOrder"] = value; }

            public bool IsGroupNameNull() => IsNull("GroupName");

            public void SetGroupNameNull() => this["GroupName"] = DBNull.Value;

            public CatalogEntryRow CatalogEntryRow { get => (CatalogEntryRow)GetParentRow("CatalogEntry_CatalogItemAsset"); set => SetParentRow(value, Table.DataSet.Relations["CatalogEntry_CatalogItemAsset"]); }
        }

        public class CatalogAssociationDataTable : TypedTableBase<CatalogAssociationRow>
        {
            public CatalogAssociationDataTable()
            {
                TableName = "CatalogAssociation";
                Columns.Add("CatalogAssociationId", typeof(int));
                Columns.Add("CatalogEntryId", typeof(int));
                Columns.Add("AssociationName", typeof(string));
                Columns.Add("AssociationDescription", typeof(string));
                Columns.Add("SortOrder", typeof(int));
                PrimaryKey = new[] { Columns["CatalogAssociationId"] };
            }

            public int Count => Rows.Count;

            public CatalogAssociationRow this[int index] => (CatalogAssociationRow)Rows[index];

            public CatalogAssociationRow NewCatalogAssociationRow() => (CatalogAssociationRow)NewRow();

            public void AddCatalogAssociationRow(CatalogAssociationRow row) => Rows.Add(row);

            public CatalogAssociationRow FindByCatalogAssociationId(int catalogAssociationId) => (CatalogAssociationRow)Rows.Find(catalogAssociationId);

            protected override Type GetRowType() => typeof(CatalogAssociationRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CatalogAssociationRow(builder);
        }

        public class CatalogAssociationRow : DataRow
        {
            internal CatalogAssociationRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int CatalogAssociationId { get => (int)this["CatalogAssociationId"]; set => this["CatalogAssociationId"] = value; }
            public int CatalogEntryId { get => (int)this["CatalogEntryId"]; set => this["CatalogEntryId"] = value; }
            public string AssociationName { get => this["AssociationName"] as string; set => this["AssociationName"] = value; }
            public string AssociationDescription { get => this["AssociationDescription"] as string; set => this["AssociationDescription"] = value; }
            public int SortOrder { get => (int)this["SortOrder"]; set => this["SortOrder"] = value; }

            public CatalogEntryRow CatalogEntryRow { get => (CatalogEntryRow)GetParentRow("CatalogEntry_CatalogAssociation"); set => SetParentRow(value, Table.DataSet.Relations["CatalogEntry_CatalogAssociation"]); }
        }

        public class NodeEntryRelationDataTable : TypedTableBase<NodeEntryRelationRow>
        {
            public NodeEntryRelationDataTable()
            {
                TableName = "NodeEntryRelation";
                Columns.Add("CatalogId", typeof(int));
                Columns.Add("CatalogEntryId", typeof(int));
                Columns.Add("CatalogNodeId", typeof(int));
                Columns.Add("SortOrder", typeof(int));
                Columns.Add("IsPrimary", typeof(bool));
                PrimaryKey = new[] { Columns["CatalogId"], Columns["CatalogNodeId"], Columns["CatalogEntryId"] };
            }

            public int Count => Rows.Count;

            public NodeEntryRelationRow this[int index] => (NodeEntryRelationRow)Rows[index];

            public NodeEntryRelationRow NewNodeEntryRelationRow() => (NodeEntryRelationRow)NewRow();

            public void AddNodeEntryRelationRow(NodeEntryRelationRow row) => Rows.Add(row);

            public NodeEntryRelationRow FindByCatalogIdCatalogNodeIdCatalogEntryId(int catalogId, int catalogNodeId, int catalogEntryId) => (NodeEntryRelationRow)Rows.Find(new object[] { catalogId, catalogNodeId, catalogEntryId });

            protected override Type GetRowType() => typeof(NodeEntryRelationRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new NodeEntryRelationRow(builder);
        }

        public class NodeEntryRelationRow : DataRow
        {
            internal NodeEntryRelationRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int CatalogId { get => (int)this["CatalogId"]; set => this["CatalogId"] = value; }
            public int CatalogEntryId { get => (int)this["CatalogEntryId"]; set => this["CatalogEntryId"] = value; }
            public int CatalogNodeId { get => (int)this["CatalogNodeId"]; set => this["CatalogNodeId"] = value; }
            public int SortOrder { get => (int)this["SortOrder"]; set => this["SortOrder"] = value; }
            public bool IsPrimary { get => (bool)this["IsPrimary"]; set => this["IsPrimary"] = value; }

            public CatalogEntryRow CatalogEntryRow { get => (CatalogEntryRow)GetParentRow("CatalogEntry_NodeEntryRelation"); set => SetParentRow(value, Table.DataSet.Relations["CatalogEntry_NodeEntryRelation"]); }
        }

        public class SalePriceDataTable : TypedTableBase<SalePriceRow>
        {
            public SalePriceDataTable()
            {
                TableName = "SalePrice";
                var salePriceId = Columns.Add("SalePriceId", typeof(int));
                salePriceId.AutoIncrement = true;
                salePriceId.AutoIncrementSeed = -1;
                salePriceId.AutoIncrementStep = -1;
                Columns.Add("ItemCode", typeof(string));
                PrimaryKey = new[] { Columns["SalePriceId"] };
            }

            public int Count => Rows.Count;

            public SalePriceRow this[int index] => (SalePriceRow)Rows[index];

            public SalePriceRow NewSalePriceRow() => (SalePriceRow)NewRow();

            public void AddSalePriceRow(SalePriceRow row) => Rows.Add(row);

            public SalePriceRow FindBySalePriceId(int salePriceId) => (SalePriceRow)Rows.Find(salePriceId);

            protected override Type GetRowType() => typeof(SalePriceRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SalePriceRow(builder);
        }

        public class SalePriceRow : DataRow
        {
            internal SalePriceRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int SalePriceId { get => (int)this["SalePriceId"]; set => this["SalePriceId"] = value; }
            public string ItemCode { get => this["ItemCode"] as string; set => this["ItemCode"] = value; }

            public CatalogEntryRow CatalogEntryRow { get => (CatalogEntryRow)GetParentRow("CatalogEntry_SalePrice"); set => SetParentRow(value, Table.DataSet.Relations["CatalogEntry_SalePrice"]); }
        }

        public class MerchantDataTable : TypedTableBase<MerchantRow>
        {
            public MerchantDataTable()
            {
                TableName = "Merchant";
                Columns.Add("MerchantId", typeof(Guid));
                Columns.Add("Name", typeof(string));
                PrimaryKey = new[] { Columns["MerchantId"] };
            }

            public int Count => Rows.Count;

            public MerchantRow this[int index] => (MerchantRow)Rows[index];

            public MerchantRow NewMerchantRow() => (MerchantRow)NewRow();

            public void AddMerchantRow(MerchantRow row) => Rows.Add(row);

            public MerchantRow FindByMerchantId(Guid merchantId) => (MerchantRow)Rows.Find(merchantId);

            protected override Type GetRowType() => typeof(MerchantRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new MerchantRow(builder);
        }

        public class MerchantRow : DataRow
        {
            internal MerchantRow(DataRowBuilder builder) : base(builder)
            {
            }

            public Guid MerchantId { get => (Guid)this["MerchantId"]; set => this["MerchantId"] = value; }
            public string Name { get => this["Name"] as string; set => this["Name"] = value; }
        }

        /// <summary>
        /// Copies the structure and the rows, row states included.
        /// </summary>
        public new CatalogEntryDto Copy()
        {
            var copy = new CatalogEntryDto();
            copy.Merge(this);
            return copy;
        }
    }
}
