namespace Mediachase.Commerce.Catalog.Events
{
    /// <summary>
    /// Represents a change in an association
    /// </summary>
    public class AssociationChange
    {
        /// <summary>
        /// Immutable record of one association change. The broadcaster reports AssociationId as an
        /// association id, and both the parent and child ids as entry ids.
        /// </summary>
        public AssociationChange(ChangeType changeType, int parentEntryId, int childEntryId, int associationId)
        {
            ChangeType = changeType;
            ParentEntryId = parentEntryId;
            ChildEntryId = childEntryId;
            AssociationId = associationId;
        }

        /// <summary>
        /// Gets the type of the change that was made.
        /// </summary>
        /// <value>The type of the change.</value>
        public ChangeType ChangeType { get; }
        /// <summary>
        /// Gets the parent entry id.
        /// </summary>
        /// <value>The id of the parent entry.</value>
        public int ParentEntryId { get; }
        /// <summary>
        /// Gets the child entry id.
        /// </summary>
        /// <value>The id of the child entry.</value>
        public int ChildEntryId { get; }
        /// <summary>
        /// Gets the association id.
        /// </summary>
        /// <value>The id of the association.</value>
        public int AssociationId { get; }
    }
}
