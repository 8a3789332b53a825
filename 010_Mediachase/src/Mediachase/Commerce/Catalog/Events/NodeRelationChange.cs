/*
 * Read-only record of a change to a parent-to-child node link; the constructor takes the parent id
 * before the child, then the catalog id.
 */
namespace Mediachase.Commerce.Catalog.Events
{
    public class NodeRelationChange
    {
        public NodeRelationChange(ChangeType changeType, int parentNodeId, int childNodeId, int catalogId)
        {
            ChangeType = changeType;
            ParentNodeId = parentNodeId;
            ChildNodeId = childNodeId;
            CatalogId = catalogId;
        }

        public ChangeType ChangeType { get; }

        public int ParentNodeId { get; }

        public int ChildNodeId { get; }

        public int CatalogId { get; }
    }
}
