/*
 * Describes a removed link between a catalog node and an entry, copying node, entry and catalog
 * ids from a NodeEntryRelationChange passed to the base as its second argument.
 */
namespace Mediachase.Commerce.Catalog.Events
{
    public class DeletedNodeEntryRelationEventArgs : DeletedRelationEventArgs
    {
        public int EntryId { get; }
        public int NodeId { get; }


        public DeletedNodeEntryRelationEventArgs(int entryId, int nodeId, int catalogId) : this(
            new NodeEntryRelationChange(ChangeType.Deleted, nodeId, entryId, catalogId))
        { }

        public DeletedNodeEntryRelationEventArgs(NodeEntryRelationChange nodeEntryRelationChange) : base(null, nodeEntryRelationChange, null)
        {
            // With a null change, all three ids stay 0.
            if (nodeEntryRelationChange == null) { return; }

            NodeId = nodeEntryRelationChange.NodeId;
            EntryId = nodeEntryRelationChange.EntryId;
            CatalogId = nodeEntryRelationChange.CatalogId;
        }
    }
}
