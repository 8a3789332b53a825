/*
 * Abstract base for relation deletions; only subclasses set CatalogId, and the parameterless
 * constructor passes three nulls on.
 */
namespace Mediachase.Commerce.Catalog.Events
{
    public abstract partial class DeletedRelationEventArgs : RelationEventArgs
    {
        public int CatalogId { get; protected set; }

        protected DeletedRelationEventArgs() : this(null, null, null)
        { }
    }
}
