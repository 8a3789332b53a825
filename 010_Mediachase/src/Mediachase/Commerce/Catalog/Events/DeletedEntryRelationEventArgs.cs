/*
 * Describes a removed parent-to-child entry relation, exposing both entry ids and the CatalogId
 * inherited from its base.
 */
namespace Mediachase.Commerce.Catalog.Events
{
    public class DeletedEntryRelationEventArgs : DeletedRelationEventArgs
    {
        public int ChildEntryId { get; }

        public int ParentEntryId { get; }

        /// <summary>
        /// Parameters come child first, but EntryRelationChange takes the parent first. CatalogId
        /// is assigned after chaining because that change type holds no catalog.
        /// </summary>
        public DeletedEntryRelationEventArgs(int childEntryId, int parentEntryId, int catalogId) : this(
            new EntryRelationChange(ChangeType.Deleted, parentEntryId, childEntryId))
        {
            CatalogId = catalogId;
        }

        public DeletedEntryRelationEventArgs(EntryRelationChange entryRelationChange) : base(null, null, entryRelationChange)
        {
            // A null change leaves both entry ids at 0.
            if (entryRelationChange == null)
            {
                return;
            }

            ChildEntryId = entryRelationChange.ChildEntryId;
            ParentEntryId = entryRelationChange.ParentEntryId;
        }
    }
}
