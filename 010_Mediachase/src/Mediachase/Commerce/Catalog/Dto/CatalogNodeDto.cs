using System;
using System.Data;
using System.Linq.Expressions;

namespace Mediachase.Commerce.Catalog.Dto
{
    /// <summary>
    /// Typed DataSet of catalog nodes with their SEO rows and assets.
    /// </summary>
    [Serializable]
    public class CatalogNodeDto : DataSet
    {
        public CatalogNodeDto()
        {
            DataSetName = "CatalogNodeDto";
            Tables.Add(new CatalogNodeDataTable());
            Tables.Add(new CatalogItemSeoDataTable());
            Tables.Add(new CatalogItemAssetDataTable());
            Relations.Add(new DataRelation("CatalogNode_CatalogItemSeo", new[] { CatalogNode.Columns["CatalogNodeId"] }, new[] { CatalogItemSeo.Columns["CatalogNodeId"] }));
            Relations.Add(new DataRelation("CatalogNode_CatalogItemAsset", new[] { CatalogNode.Columns["CatalogNodeId"] }, new[] { CatalogItemAsset.Columns["CatalogNodeId"] }));
        }

        public CatalogNodeDataTable CatalogNode => (CatalogNodeDataTable)Tables["CatalogNode"];

        public CatalogItemSeoDataTable CatalogItemSeo => (CatalogItemSeoDataTable)Tables["CatalogItemSeo"];

        public CatalogItemAssetDataTable CatalogItemAsset => (CatalogItemAssetDataTable)Tables["CatalogItemAsset"];

        public class CatalogNodeDataTable : TypedTableBase<CatalogNodeRow>
        {
            public CatalogNodeDataTable()
            {
                TableName = "CatalogNode";
                var catalogNodeId = Columns.Add("CatalogNodeId", typeof(int));
                catalogNodeId.AutoIncrement = true;
                catalogNodeId.AutoIncrementSeed = -1;
                catalogNodeId.AutoIncrementStep = -1;
                Columns.Add("CatalogId", typeof(int));
                Columns.Add("StartDate", typeof(DateTime));
                Columns.Add("EndDate", typeof(DateTime));
                Columns.Add("Name", typeof(string));
                Columns.Add("TemplateName", typeof(string));
                Columns.Add("Code", typeof(string));
                Columns.Add("ParentNodeId", typeof(int));
                Columns.Add("MetaClassId", typeof(int));
                Columns.Add("IsActive", typeof(bool));
                Columns.Add("SortOrder", typeof(int));
                Columns.Add("ContentGuid", typeof(Guid));
                PrimaryKey = new[] { Columns["CatalogNodeId"] };
            }

            public int Count => Rows.Count;

            public CatalogNodeRow this[int index] => (CatalogNodeRow)Rows[index];

            public DataColumn CatalogIdColumn => Columns["CatalogId"];

            public DataColumn CatalogNodeIdColumn => Columns["CatalogNodeId"];

            public DataColumn CodeColumn => Columns["Code"];

            public DataColumn ContentGuidColumn => Columns["ContentGuid"];

            public DataColumn ParentNodeIdColumn => Columns["ParentNodeId"];

            public CatalogNodeRow NewCatalogNodeRow() => (CatalogNodeRow)NewRow();

            public void AddCatalogNodeRow(CatalogNodeRow row) => Rows.Add(row);

            public CatalogNodeRow FindByCatalogNodeId(int catalogNodeId) => (CatalogNodeRow)Rows.Find(catalogNodeId);

            protected override Type GetRowType() => typeof(CatalogNodeRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CatalogNodeRow(builder);
        }

        public class CatalogNodeRow : DataRow
        {
            internal CatalogNodeRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int CatalogNodeId { get => (int)this["CatalogNodeId"]; set => this["CatalogNodeId"] = value; }
            public int CatalogId { get => (int)this["CatalogId"]; set => this["CatalogId"] = value; }
            public DateTime StartDate { get => (DateTime)this["StartDate"]; set => this["StartDate"] = value; }
            public DateTime EndDate { get => (DateTime)this["EndDate"]; set => this["EndDate"] = value; }
            public string Name { get => this["Name"] as string; set => this["Name"] = value; }
            public string TemplateName { get => this["TemplateName"] as string; set => this["TemplateName"] = value; }
            public string Code { get => this["Code"] as string; set => this["Code"] = value; }
            public int ParentNodeId { get => (int)this["ParentNodeId"]; set => this["ParentNodeId"] = value; }
            public int MetaClassId { get => (int)this["MetaClassId"]; set => this["MetaClassId"] = value; }
            public bool IsActive { get => (bool)this["IsActive"]; set => this["IsActive"] = value; }
            public int SortOrder { get => (int)this["SortOrder"]; set => this["SortOrder"] = value; }
            public Guid ContentGuid { get => (Guid)this["ContentGuid"]; set => this["ContentGuid"] = value; }

            public CatalogItemSeoRow[] GetCatalogItemSeoRows() => Array.ConvertAll(GetChildRows("CatalogNode_CatalogItemSeo"), r => (CatalogItemSeoRow)r);

            public CatalogItemAssetRow[] GetCatalogItemAssetRows() => Array.ConvertAll(GetChildRows("CatalogNode_CatalogItemAsset"), r => (CatalogItemAssetRow)r);

            /// <summary>
            /// The columns of the row, as expressions for the typed row accessors.
            /// </summary>
            public static class Properties
            {
                public static readonly Expression<Func<CatalogNodeRow, int>> CatalogNodeId = row => row.CatalogNodeId;
                public static readonly Expression<Func<CatalogNodeRow, int>> CatalogId = row => row.CatalogId;
                public static readonly Expression<Func<CatalogNodeRow, DateTime>> StartDate = row => row.StartDate;
                public static readonly Expression<Func<CatalogNodeRow, DateTime>> EndDate = row => row.EndDate;
                public static readonly Expression<Func<CatalogNodeRow, string>> Name = row => row.Name;
                public static readonly Expression<Func<CatalogNodeRow, string>> TemplateName = row => row.TemplateName;
                public static readonly Expression<Func<CatalogNodeRow, string>> Code = row => row.Code;
                public static readonly Expression<Func<CatalogNodeRow, int>> ParentNodeId = row => row.ParentNodeId;
                public static readonly Expression<Func<CatalogNodeRow, int>> MetaClassId = row => row.MetaClassId;
                public static readonly Expression<Func<CatalogNodeRow, bool>> IsActive = row => row.IsActive;
                public static readonly Expression<Func<CatalogNodeRow, int>> SortOrder = row => row.SortOrder;
                public static readonly Expression<Func<CatalogNodeRow, Guid>> ContentGuid = row => row.ContentGuid;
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

            public CatalogNodeRow CatalogNodeRow { get => (CatalogNodeRow)GetParentRow("CatalogNode_CatalogItemSeo"); set => SetParentRow(value, Table.DataSet.Relations["CatalogNode_CatalogItemSeo"]); }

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

        public class CatalogItemAssetDataTable : TypedTableBase<CatalogItemAssetRow>
        {
            public CatalogItemAssetDataTable()
            {
                TableName = "CatalogItemAsset";
                Columns.Add("CatalogNodeId", typeof(int));
                Columns.Add("AssetType", typeof(string));
                Columns.Add("AssetKey", typeof(string));
                Columns.Add("GroupName", typeof(string));
                Columns.Add("SortOrder", typeof(int));
                PrimaryKey = new[] { Columns["CatalogNodeId"], Columns["AssetType"], Columns["AssetKey"] };
            }

            public int Count => Rows.Count;

            public CatalogItemAssetRow this[int index] => (CatalogItemAssetRow)Rows[index];

            public CatalogItemAssetRow NewCatalogItemAssetRow() => (CatalogItemAssetRow)NewRow();

            public void AddCatalogItemAssetRow(CatalogItemAssetRow row) => Rows.Add(row);

            public CatalogItemAssetRow FindByCatalogNodeIdAssetTypeAssetKey(int catalogNodeId, string assetType, string assetKey) => (CatalogItemAssetRow)Rows.Find(new object[] { catalogNodeId, assetType, assetKey });

            protected override Type GetRowType() => typeof(CatalogItemAssetRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CatalogItemAssetRow(builder);
        }

        public class CatalogItemAssetRow : DataRow
        {
            internal CatalogItemAssetRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int CatalogNodeId { get => (int)this["CatalogNodeId"]; set => this["CatalogNodeId"] = value; }
            public string AssetType { get => this["AssetType"] as string; set => this["AssetType"] = value; }
            public string AssetKey { get => this["AssetKey"] as string; set => this["AssetKey"] = value; }
            public string GroupName { get => this["GroupName"] as string; set => this["GroupName"] = value; }
            public int SortOrder { get => (int)this["SortOrder"]; set => this["SortOrder"] = value; }

            public bool IsGroupNameNull() => IsNull("GroupName");

            public void SetGroupNameNull() => this["GroupName"] = DBNull.Value;

            public CatalogNodeRow CatalogNodeRow { get => (CatalogNodeRow)GetParentRow("CatalogNode_CatalogItemAsset"); set => SetParentRow(value, Table.DataSet.Relations["CatalogNode_CatalogItemAsset"]); }
        }
    }
}
