namespace Mediachase.Commerce.Catalog.Events
{
    public partial class DeletedCatalogEventArgs
    {
        /// <summary>
        /// Initializes the event of one deleted catalog.
        /// </summary>
        public DeletedCatalogEventArgs(CatalogChange catalogChange)
            : base(DeletedEventName, new[] { catalogChange })
        {
            CatalogId = catalogChange.CatalogId;
        }
    }
}
