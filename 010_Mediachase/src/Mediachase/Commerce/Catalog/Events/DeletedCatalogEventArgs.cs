/*
 * Deletion arguments for one catalog, built by wrapping its id in a Deleted CatalogChange and
 * chaining to another constructor.
 */
namespace Mediachase.Commerce.Catalog.Events
{
    public partial class DeletedCatalogEventArgs : CatalogEventArgs
    {
        public int CatalogId { get; }

        public DeletedCatalogEventArgs(int catalogId) : this(new CatalogChange(ChangeType.Deleted, catalogId, true))
        { }
    }
}
