/*
 * Event arguments for a removed association, carrying the child entry, parent entry and
 * association ids; the base gets the event name "deleted" and a null second argument.
 */
namespace Mediachase.Commerce.Catalog.Events
{
    public class DeletedAssociationEventArgs: AssociationEventArgs
    {
        public int AssociationId { get; }

        public int ParentEntryId { get; }

        public int ChildEntryId { get; }


        public DeletedAssociationEventArgs(int childEntryId, int parentEntryId, int associationId) : base("deleted", null)
        {
            ChildEntryId = childEntryId;
            ParentEntryId = parentEntryId;
            AssociationId = associationId;
        }
    }
}
