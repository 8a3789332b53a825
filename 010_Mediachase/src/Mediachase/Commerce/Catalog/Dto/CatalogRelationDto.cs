using System;
using System.Data;
using System.Linq.Expressions;

namespace Mediachase.Commerce.Catalog.Dto
{
    /// <summary>
    /// Typed DataSet of the relations between catalog nodes and entries.
    /// </summary>
    [Serializable]
    public class CatalogRelationDto : DataSet
    {
        public CatalogRelationDto()
        {
            DataSetName = "CatalogRelationDto";
            Tables.Add(new CatalogNodeRelationDataTable());
            Tables.Add(new CatalogEntryRelationDataTable());
            Tables.Add(new NodeEntryRelationDataTable());
        }

        public CatalogNodeRelationDataTable CatalogNodeRelation => (CatalogNodeRelationDataTable)Tables["CatalogNodeRelation"];

        public CatalogEntryRelationDataTable CatalogEntryRelation => (CatalogEntryRelationDataTable)Tables["CatalogEntryRelation"];

        public NodeEntryRelationDataTable NodeEntryRelation => (NodeEntryRelationDataTable)Tables["NodeEntryRelation"];

        public class CatalogNodeRelationDataTable : TypedTableBase<CatalogNodeRelationRow>
        {
            public CatalogNodeRelationDataTable()
            {
                TableName = "CatalogNodeRelation";
                Columns.Add("CatalogId", typeof(int));
                Columns.Add("ParentNodeId", typeof(int));
                Columns.Add("ChildNodeId", typeof(int));
                Columns.Add("SortOrder", typeof(int));
                PrimaryKey = new[] { Columns["ChildNodeId"], Columns["ParentNodeId"], Columns["CatalogId"] };
            }

            public int Count => Rows.Count;

            public CatalogNodeRelationRow this[int index] => (CatalogNodeRelationRow)Rows[index];

            public DataColumn CatalogIdColumn => Columns["CatalogId"];

            public DataColumn ChildNodeIdColumn => Columns["ChildNodeId"];

            public DataColumn ParentNodeIdColumn => Columns["ParentNodeId"];

            public CatalogNodeRelationRow NewCatalogNodeRelationRow() => (CatalogNodeRelationRow)NewRow();

            public void AddCatalogNodeRelationRow(CatalogNodeRelationRow row) => Rows.Add(row);

            public CatalogNodeRelationRow FindByChildNodeIdParentNodeIdCatalogId(int childNodeId, int parentNodeId, int catalogId) => (CatalogNodeRelationRow)Rows.Find(new object[] { childNodeId, parentNodeId, catalogId });

            protected override Type GetRowType() => typeof(CatalogNodeRelationRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CatalogNodeRelationRow(builder);
        }

        public class CatalogNodeRelationRow : DataRow
        {
            internal CatalogNodeRelationRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int CatalogId { get => (int)this["CatalogId"]; set => this["CatalogId"] = value; }
            public int ParentNodeId { get => (int)this["ParentNodeId"]; set => this["ParentNodeId"] = value; }
            public int ChildNodeId { get => (int)this["ChildNodeId"]; set => this["ChildNodeId"] = value; }
            public int SortOrder { get => (int)this["SortOrder"]; set => this["SortOrder"] = value; }

            /// <summary>
            /// The columns of the row, as expressions for the typed row accessors.
            /// </summary>
            public static class Properties
            {
                public static readonly Expression<Func<CatalogNodeRelationRow, int>> CatalogId = row => row.CatalogId;
                public static readonly Expression<Func<CatalogNodeRelationRow, int>> ParentNodeId = row => row.ParentNodeId;
                public static readonly Expression<Func<CatalogNodeRelationRow, int>> ChildNodeId = row => row.ChildNodeId;
                public static readonly Expression<Func<CatalogNodeRelationRow, int>> SortOrder = row => row.SortOrder;
            }
        }

        public class CatalogEntryRelationDataTable : TypedTableBase<CatalogEntryRelationRow>
        {
            public CatalogEntryRelationDataTable()
            {
                TableName = "CatalogEntryRelation";
                Columns.Add("ParentEntryId", typeof(int));
                Columns.Add("ChildEntryId", typeof(int));
                Columns.Add("RelationTypeId", typeof(string));
                Columns.Add("Quantity", typeof(decimal));
                Columns.Add("GroupName", typeof(string));
                Columns.Add("SortOrder", typeof(int));
                PrimaryKey = new[] { Columns["ParentEntryId"], Columns["ChildEntryId"], Columns["RelationTypeId"] };
            }

            public int Count => Rows.Count;

            public CatalogEntryRelationRow this[int index] => (CatalogEntryRelationRow)Rows[index];

            public CatalogEntryRelationRow NewCatalogEntryRelationRow() => (CatalogEntryRelationRow)NewRow();

            public void AddCatalogEntryRelationRow(CatalogEntryRelationRow row) => Rows.Add(row);

            public CatalogEntryRelationRow FindByParentEntryIdChildEntryIdRelationTypeId(int parentEntryId, int childEntryId, string relationTypeId) => (CatalogEntryRelationRow)Rows.Find(new object[] { parentEntryId, childEntryId, relationTypeId });

            protected override Type GetRowType() => typeof(CatalogEntryRelationRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CatalogEntryRelationRow(builder);
        }

        public class CatalogEntryRelationRow : DataRow
        {
            internal CatalogEntryRelationRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int ParentEntryId { get => (int)this["ParentEntryId"]; set => this["ParentEntryId"] = value; }
            public int ChildEntryId { get => (int)this["ChildEntryId"]; set => this["ChildEntryId"] = value; }
            public string RelationTypeId { get => this["RelationTypeId"] as string; set => this["RelationTypeId"] = value; }
            public decimal Quantity { get => (decimal)this["Quantity"]; set => this["Quantity"] = value; }
            public string GroupName { get => this["GroupName"] as string; set => this["GroupName"] = value; }
            public int SortOrder { get => (int)this["SortOrder"]; set => this["SortOrder"] = value; }

            /// <summary>
            /// The columns of the row, as expressions for the typed row accessors.
            /// </summary>
            public static class Properties
            {
                public static readonly Expression<Func<CatalogEntryRelationRow, int>> ParentEntryId = row => row.ParentEntryId;
                public static readonly Expression<Func<CatalogEntryRelationRow, int>> ChildEntryId = row => row.ChildEntryId;
                public static readonly Expression<Func<CatalogEntryRelationRow, string>> RelationTypeId = row => row.RelationTypeId;
                public static readonly Expression<Func<CatalogEntryRelationRow, decimal>> Quantity = row => row.Quantity;
                public static readonly Expression<Func<CatalogEntryRelationRow, string>> GroupName = row => row.GroupName;
                public static readonly Expression<Func<CatalogEntryRelationRow, int>> SortOrder = row => row.SortOrder;
            }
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

            public DataColumn CatalogEntryIdColumn => Columns["CatalogEntryId"];

            public DataColumn CatalogIdColumn => Columns["CatalogId"];

            public DataColumn CatalogNodeIdColumn => Columns["CatalogNodeId"];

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

            /// <summary>
            /// The columns of the row, as expressions for the typed row accessors.
            /// </summary>
            public static class Properties
            {
                public static readonly Expression<Func<NodeEntryRelationRow, int>> CatalogId = row => row.CatalogId;
                public static readonly Expression<Func<NodeEntryRelationRow, int>> CatalogEntryId = row => row.CatalogEntryId;
                public static readonly Expression<Func<NodeEntryRelationRow, int>> CatalogNodeId = row => row.CatalogNodeId;
                public static readonly Expression<Func<NodeEntryRelationRow, int>> SortOrder = row => row.SortOrder;
                public static readonly Expression<Func<NodeEntryRelationRow, bool>> IsPrimary = row => row.IsPrimary;
            }
        }

        /// <summary>
        /// Copies the structure and the rows, row states included.
        /// </summary>
        public new CatalogRelationDto Copy()
        {
            var copy = new CatalogRelationDto();
            copy.Merge(this);
            return copy;
        }
    }
}
