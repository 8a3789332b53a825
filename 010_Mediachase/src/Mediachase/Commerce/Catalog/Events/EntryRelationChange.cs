/*
 * Read-only record of a change to a parent-to-child link between two entries; unlike the node
 * relation records, it holds no catalog id.
 */
namespace Mediachase.Commerce.Catalog.Events
{
    public class EntryRelationChange
    {
        public EntryRelationChange(ChangeType changeType, int parentEntryId, int childEntryId)
        {
            ChangeType = changeType;
            ParentEntryId = parentEntryId;
            ChildEntryId = childEntryId;
        }

        public ChangeType ChangeType { get; }

        public int ParentEntryId { get; }

        public int ChildEntryId { get; }
    }
}
