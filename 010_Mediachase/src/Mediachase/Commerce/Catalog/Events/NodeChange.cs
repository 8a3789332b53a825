/*
 * Read-only record of one change to a catalog node, holding the change kind, the node id, its
 * parent node id and its catalog id.
 */
namespace Mediachase.Commerce.Catalog.Events
{
    public class NodeChange
    {
        public NodeChange(ChangeType changeType, int nodeId, int parentNodeId, int catalogId)
        {
            ChangeType = changeType;
            NodeId = nodeId;
            ParentNodeId = parentNodeId;
            CatalogId = catalogId;
        }

        public ChangeType ChangeType { get; }

        public int NodeId { get; }

        public int ParentNodeId { get; }

        public int CatalogId { get; }
    }
}
