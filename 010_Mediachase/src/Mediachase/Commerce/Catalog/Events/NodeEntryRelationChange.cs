/*
 * Read-only record of a change to the link between a node and an entry, with both ids and the
 * catalog id; the node id comes first.
 */
namespace Mediachase.Commerce.Catalog.Events
{
    public class NodeEntryRelationChange
    {
        public NodeEntryRelationChange(ChangeType changeType, int nodeId, int entryId, int catalogId)
        {
            ChangeType = changeType;
            NodeId = nodeId;
            EntryId = entryId;
            CatalogId = catalogId;
        }

        public ChangeType ChangeType { get; }

        public int NodeId { get; }

        public int EntryId { get; }

        public int CatalogId { get; }
    }
}
