using System;
using System.Data;
using System.Linq.Expressions;

namespace Mediachase.Commerce.Catalog.Dto
{
    /// <summary>
    /// Typed DataSet of entry associations, the entries they hold and the association types.
    /// </summary>
    [Serializable]
    public class CatalogAssociationDto : DataSet
    {
        public CatalogAssociationDto()
        {
            DataSetName = "CatalogAssociationDto";
            Tables.Add(new CatalogAssociationDataTable());
            Tables.Add(new CatalogEntryAssociationDataTable());
            Tables.Add(new AssociationTypeDataTable());
            Relations.Add(new DataRelation("CatalogAssociation_CatalogEntryAssociation", new[] { CatalogAssociation.Columns["CatalogAssociationId"] }, new[] { CatalogEntryAssociation.Columns["CatalogAssociationId"] }));
            Relations.Add(new DataRelation("AssociationType_CatalogEntryAssociation", new[] { AssociationType.Columns["AssociationTypeId"] }, new[] { CatalogEntryAssociation.Columns["AssociationTypeId"] }, false));
        }

        public CatalogAssociationDataTable CatalogAssociation => (CatalogAssociationDataTable)Tables["CatalogAssociation"];

        public CatalogEntryAssociationDataTable CatalogEntryAssociation => (CatalogEntryAssociationDataTable)Tables["CatalogEntryAssociation"];

        public AssociationTypeDataTable AssociationType => (AssociationTypeDataTable)Tables["AssociationType"];

        public class CatalogAssociationDataTable : TypedTableBase<CatalogAssociationRow>
        {
            public CatalogAssociationDataTable()
            {
                TableName = "CatalogAssociation";
                var catalogAssociationId = Columns.Add("CatalogAssociationId", typeof(int));
                catalogAssociationId.AutoIncrement = true;
                catalogAssociationId.AutoIncrementSeed = -1;
                catalogAssociationId.AutoIncrementStep = -1;
                Columns.Add("CatalogEntryId", typeof(int));
                Columns.Add("AssociationName", typeof(string));
                Columns.Add("AssociationDescription", typeof(string));
                Columns.Add("SortOrder", typeof(int));
                PrimaryKey = new[] { Columns["CatalogAssociationId"] };
            }

            public int Count => Rows.Count;

            public CatalogAssociationRow this[int index] => (CatalogAssociationRow)Rows[index];

            public DataColumn CatalogAssociationIdColumn => Columns["CatalogAssociationId"];

            public DataColumn CatalogEntryIdColumn => Columns["CatalogEntryId"];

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

            public CatalogEntryAssociationRow[] GetCatalogEntryAssociationRows() => Array.ConvertAll(GetChildRows("CatalogAssociation_CatalogEntryAssociation"), r => (CatalogEntryAssociationRow)r);

            /// <summary>
            /// The columns of the row, as expressions for the typed row accessors.
            /// </summary>
            public static class Properties
            {
                public static readonly Expression<Func<CatalogAssociationRow, int>> CatalogAssociationId = row => row.CatalogAssociationId;
                public static readonly Expression<Func<CatalogAssociationRow, int>> CatalogEntryId = row => row.CatalogEntryId;
                public static readonly Expression<Func<CatalogAssociationRow, string>> AssociationName = row => row.AssociationName;
                public static readonly Expression<Func<CatalogAssociationRow, string>> AssociationDescription = row => row.AssociationDescription;
                public static readonly Expression<Func<CatalogAssociationRow, int>> SortOrder = row => row.SortOrder;
            }
        }

        public class CatalogEntryAssociationDataTable : TypedTableBase<CatalogEntryAssociationRow>
        {
            public CatalogEntryAssociationDataTable()
            {
                TableName = "CatalogEntryAssociation";
                Columns.Add("CatalogAssociationId", typeof(int));
                Columns.Add("CatalogEntryId", typeof(int));
                Columns.Add("SortOrder", typeof(int));
                Columns.Add("AssociationTypeId", typeof(string));
                PrimaryKey = new[] { Columns["CatalogAssociationId"], Columns["CatalogEntryId"] };
            }

            public int Count => Rows.Count;

            public CatalogEntryAssociationRow this[int index] => (CatalogEntryAssociationRow)Rows[index];

            public DataColumn CatalogAssociationIdColumn => Columns["CatalogAssociationId"];

            public DataColumn CatalogEntryIdColumn => Columns["CatalogEntryId"];

            public CatalogEntryAssociationRow NewCatalogEntryAssociationRow() => (CatalogEntryAssociationRow)NewRow();

            public void AddCatalogEntryAssociationRow(CatalogEntryAssociationRow row) => Rows.Add(row);

            public CatalogEntryAssociationRow FindByCatalogAssociationIdCatalogEntryId(int catalogAssociationId, int catalogEntryId) => (CatalogEntryAssociationRow)Rows.Find(new object[] { catalogAssociationId, catalogEntryId });

            protected override Type GetRowType() => typeof(CatalogEntryAssociationRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CatalogEntryAssociationRow(builder);
        }

        public class CatalogEntryAssociationRow : DataRow
        {
            internal CatalogEntryAssociationRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int CatalogAssociationId { get => (int)this["CatalogAssociationId"]; set => this["CatalogAssociationId"] = value; }
            public int CatalogEntryId { get => (int)this["CatalogEntryId"]; set => this["CatalogEntryId"] = value; }
            public int SortOrder { get => (int)this["SortOrder"]; set => this["SortOrder"] = value; }
            public string AssociationTypeId { get => this["AssociationTypeId"] as string; set => this["AssociationTypeId"] = value; }

            public CatalogAssociationRow CatalogAssociationRow { get => (CatalogAssociationRow)GetParentRow("CatalogAssociation_CatalogEntryAssociation"); set => SetParentRow(value, Table.DataSet.Relations["CatalogAssociation_CatalogEntryAssociation"]); }

            public AssociationTypeRow AssociationTypeRow { get => (AssociationTypeRow)GetParentRow("AssociationType_CatalogEntryAssociation"); set => SetParentRow(value, Table.DataSet.Relations["AssociationType_CatalogEntryAssociation"]); }

            /// <summary>
            /// The columns of the row, as expressions for the typed row accessors.
            /// </summary>
            public static class Properties
            {
                public static readonly Expression<Func<CatalogEntryAssociationRow, int>> CatalogAssociationId = row => row.CatalogAssociationId;
                public static readonly Expression<Func<CatalogEntryAssociationRow, int>> CatalogEntryId = row => row.CatalogEntryId;
                public static readonly Expression<Func<CatalogEntryAssociationRow, int>> SortOrder = row => row.SortOrder;
                public static readonly Expression<Func<CatalogEntryAssociationRow, string>> AssociationTypeId = row => row.AssociationTypeId;
            }
        }

        public class AssociationTypeDataTable : TypedTableBase<AssociationTypeRow>
        {
            public AssociationTypeDataTable()
            {
                TableName = "AssociationType";
                Columns.Add("AssociationTypeId", typeof(string));
                Columns.Add("Description", typeof(string));
                PrimaryKey = new[] { Columns["AssociationTypeId"] };
            }

            public int Count => Rows.Count;

            public AssociationTypeRow this[int index] => (AssociationTypeRow)Rows[index];

            public AssociationTypeRow NewAssociationTypeRow() => (AssociationTypeRow)NewRow();

            public void AddAssociationTypeRow(AssociationTypeRow row) => Rows.Add(row);

            public AssociationTypeRow FindByAssociationTypeId(string associationTypeId) => (AssociationTypeRow)Rows.Find(associationTypeId);

            protected override Type GetRowType() => typeof(AssociationTypeRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new AssociationTypeRow(builder);
        }

        public class AssociationTypeRow : DataRow
        {
            internal AssociationTypeRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string AssociationTypeId { get => this["AssociationTypeId"] as string; set => this["AssociationTypeId"] = value; }
            public string Description { get => this["Description"] as string; set => this["Description"] = value; }

            public CatalogEntryAssociationRow[] GetCatalogEntryAssociationRows() => Array.ConvertAll(GetChildRows("AssociationType_CatalogEntryAssociation"), r => (CatalogEntryAssociationRow)r);
        }

        /// <summary>
        /// Copies the structure and the rows, row states included.
        /// </summary>
        public new CatalogAssociationDto Copy()
        {
            var copy = new CatalogAssociationDto();
            copy.Merge(this);
            return copy;
        }
    }
}
