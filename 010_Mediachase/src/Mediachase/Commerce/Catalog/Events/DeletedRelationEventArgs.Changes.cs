namespace Mediachase.Commerce.Catalog.Events
{
    public abstract partial class DeletedRelationEventArgs
    {
        /// <summary>
        /// Initializes the event of one deleted relation; the relation kinds not given stay empty.
        /// </summary>
        protected DeletedRelationEventArgs(NodeRelationChange nodeRelationChange, NodeEntryRelationChange nodeEntryRelationChange, EntryRelationChange entryRelationChange)
            : base(DeletedEventName,
                nodeRelationChange == null ? null : new[] { nodeRelationChange },
                nodeEntryRelationChange == null ? null : new[] { nodeEntryRelationChange },
                entryRelationChange == null ? null : new[] { entryRelationChange })
        {
        }
    }
}
