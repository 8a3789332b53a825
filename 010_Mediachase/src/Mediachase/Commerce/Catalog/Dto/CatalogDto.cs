using System;
using System.Data;
using System.Linq.Expressions;

namespace Mediachase.Commerce.Catalog.Dto
{
    /// <summary>
    /// Typed DataSet of catalogs and their languages.
    /// </summary>
    [Serializable]
    public class CatalogDto : DataSet
    {
        public CatalogDto()
        {
            DataSetName = "CatalogDto";
            Tables.Add(new CatalogDataTable());
            Tables.Add(new CatalogLanguageDataTable());
            Relations.Add(new DataRelation("Catalog_CatalogLanguage", new[] { Catalog.Columns["CatalogId"] }, new[] { CatalogLanguage.Columns["CatalogId"] }));
        }

        public CatalogDataTable Catalog => (CatalogDataTable)Tables["Catalog"];

        public CatalogLanguageDataTable CatalogLanguage => (CatalogLanguageDataTable)Tables["CatalogLanguage"];

        public class CatalogDataTable : TypedTableBase<CatalogRow>
        {
            public CatalogDataTable()
            {
                TableName = "Catalog";
                var catalogId = Columns.Add("CatalogId", typeof(int));
                catalogId.AutoIncrement = true;
                catalogId.AutoIncrementSeed = -1;
                catalogId.AutoIncrementStep = -1;
                Columns.Add("Name", typeof(string));
                Columns.Add("StartDate", typeof(DateTime));
                Columns.Add("EndDate", typeof(DateTime));
                Columns.Add("DefaultCurrency", typeof(string));
                Columns.Add("WeightBase", typeof(string));
                Columns.Add("LengthBase", typeof(string));
                Columns.Add("DefaultLanguage", typeof(string));
                Columns.Add("IsActive", typeof(bool));
                Columns.Add("IsPrimary", typeof(bool));
                Columns.Add("Created", typeof(DateTime));
                Columns.Add("Modified", typeof(DateTime));
                Columns.Add("CreatorId", typeof(string));
                Columns.Add("ModifierId", typeof(string));
                Columns.Add("SortOrder", typeof(int));
                Columns.Add("Owner", typeof(string));
                Columns.Add("ContentGuid", typeof(Guid));
                Columns.Add("MetaClassId", typeof(int));
                PrimaryKey = new[] { Columns["CatalogId"] };
            }

            public int Count => Rows.Count;

            public CatalogRow this[int index] => (CatalogRow)Rows[index];

            public CatalogRow NewCatalogRow() => (CatalogRow)NewRow();

            public void AddCatalogRow(CatalogRow row) => Rows.Add(row);

            public CatalogRow FindByCatalogId(int catalogId) => (CatalogRow)Rows.Find(catalogId);

            protected override Type GetRowType() => typeof(CatalogRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CatalogRow(builder);
        }

        public class CatalogRow : DataRow
        {
            internal CatalogRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int CatalogId { get => (int)this["CatalogId"]; set => this["CatalogId"] = value; }
            public string Name { get => this["Name"] as string; set => this["Name"] = value; }
            public DateTime StartDate { get => (DateTime)this["StartDate"]; set => this["StartDate"] = value; }
            public DateTime EndDate { get => (DateTime)this["EndDate"]; set => this["EndDate"] = value; }
            public string DefaultCurrency { get => this["DefaultCurrency"] as string; set => this["DefaultCurrency"] = value; }
            public string WeightBase { get => this["WeightBase"] as string; set => this["WeightBase"] = value; }
            public string LengthBase { get => this["LengthBase"] as string; set => this["LengthBase"] = value; }
            public string DefaultLanguage { get => this["DefaultLanguage"] as string; set => this["DefaultLanguage"] = value; }
            public bool IsActive { get => (bool)this["IsActive"]; set => this["IsActive"] = value; }
            public bool IsPrimary { get => (bool)this["IsPrimary"]; set => this["IsPrimary"] = value; }
            public DateTime Created { get => (DateTime)this["Created"]; set => this["Created"] = value; }
            public DateTime Modified { get => (DateTime)this["Modified"]; set => this["Modified"] = value; }
            public string CreatorId { get => this["CreatorId"] as string; set => this["CreatorId"] = value; }
            public string ModifierId { get => this["ModifierId"] as string; set => this["ModifierId"] = value; }
            public int SortOrder { get => (int)this["SortOrder"]; set => this["SortOrder"] = value; }
            public string Owner { get => this["Owner"] as string; set => this["Owner"] = value; }
            public Guid ContentGuid { get => (Guid)this["ContentGuid"]; set => this["ContentGuid"] = value; }
            public int MetaClassId { get => (int)this["MetaClassId"]; set => this["MetaClassId"] = value; }

            public bool IsOwnerNull() => IsNull("Owner");

            public void SetOwnerNull() => this["Owner"] = DBNull.Value;

            public CatalogLanguageRow[] GetCatalogLanguageRows() => Array.ConvertAll(GetChildRows("Catalog_CatalogLanguage"), r => (CatalogLanguageRow)r);

            /// <summary>
            /// The columns of the row, as expressions for the typed row accessors.
            /// </summary>
            public static class Properties
            {
                public static readonly Expression<Func<CatalogRow, int>> CatalogId = row => row.CatalogId;
                public static readonly Expression<Func<CatalogRow, string>> Name = row => row.Name;
                public static readonly Expression<Func<CatalogRow, DateTime>> StartDate = row => row.StartDate;
                public static readonly Expression<Func<CatalogRow, DateTime>> EndDate = row => row.EndDate;
                public static readonly Expression<Func<CatalogRow, string>> DefaultCurrency = row => row.DefaultCurrency;
                public static readonly Expression<Func<CatalogRow, string>> WeightBase = row => row.WeightBase;
                public static readonly Expression<Func<CatalogRow, string>> LengthBase = row => row.LengthBase;
                public static readonly Expression<Func<CatalogRow, string>> DefaultLanguage = row => row.DefaultLanguage;
                public static readonly Expression<Func<CatalogRow, bool>> IsActive = row => row.IsActive;
                public static readonly Expression<Func<CatalogRow, bool>> IsPrimary = row => row.IsPrimary;
                public static readonly Expression<Func<CatalogRow, DateTime>> Created = row => row.Created;
                public static readonly Expression<Func<CatalogRow, DateTime>> Modified = row => row.Modified;
                public static readonly Expression<Func<CatalogRow, string>> CreatorId = row => row.CreatorId;
                public static readonly Expression<Func<CatalogRow, string>> ModifierId = row => row.ModifierId;
                public static readonly Expression<Func<CatalogRow, int>> SortOrder = row => row.SortOrder;
                public static readonly Expression<Func<CatalogRow, string>> Owner = row => row.Owner;
                public static readonly Expression<Func<CatalogRow, Guid>> ContentGuid = row => row.ContentGuid;
                public static readonly Expression<Func<CatalogRow, int>> MetaClassId = row => row.MetaClassId;
            }
        }

        public class CatalogLanguageDataTable : TypedTableBase<CatalogLanguageRow>
        {
            public CatalogLanguageDataTable()
            {
                TableName = "CatalogLanguage";
                Columns.Add("CatalogId", typeof(int));
                Columns.Add("LanguageCode", typeof(string));
                Columns.Add("UriSegment", typeof(string));
                PrimaryKey = new[] { Columns["CatalogId"], Columns["LanguageCode"] };
            }

            public int Count => Rows.Count;

            public CatalogLanguageRow this[int index] => (CatalogLanguageRow)Rows[index];

            public CatalogLanguageRow NewCatalogLanguageRow() => (CatalogLanguageRow)NewRow();

            public void AddCatalogLanguageRow(CatalogLanguageRow row) => Rows.Add(row);

            public CatalogLanguageRow FindByCatalogIdLanguageCode(int catalogId, string languageCode) => (CatalogLanguageRow)Rows.Find(new object[] { catalogId, languageCode });

            protected override Type GetRowType() => typeof(CatalogLanguageRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CatalogLanguageRow(builder);
        }

        public class CatalogLanguageRow : DataRow
        {
            internal CatalogLanguageRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int CatalogId { get => (int)this["CatalogId"]; set => this["CatalogId"] = value; }
            public string LanguageCode { get => this["LanguageCode"] as string; set => this["LanguageCode"] = value; }
            public string UriSegment { get => this["UriSegment"] as string; set => this["UriSegment"] = value; }

            public CatalogRow CatalogRow { get => (CatalogRow)GetParentRow("Catalog_CatalogLanguage"); set => SetParentRow(value, Table.DataSet.Relations["Catalog_CatalogLanguage"]); }

            /// <summary>
            /// The columns of the row, as expressions for the typed row accessors.
            /// </summary>
            public static class Properties
            {
                public static readonly Expression<Func<CatalogLanguageRow, int>> CatalogId = row => row.CatalogId;
                public static readonly Expression<Func<CatalogLanguageRow, string>> LanguageCode = row => row.LanguageCode;
                public static readonly Expression<Func<CatalogLanguageRow, string>> UriSegment = row => row.UriSegment;
            }
        }
    }
}
