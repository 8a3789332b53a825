namespace Mediachase.Commerce.Catalog.Events
{
    public partial class DeletedEntryEventArgs
    {
        /// <summary>
        /// Initializes the event of one deleted entry.
        /// </summary>
        public DeletedEntryEventArgs(EntryChange entryChange)
            : base(DeletedEventName, new[] { entryChange })
        {
            EntryId = entryChange.EntryId;
            CatalogId = entryChange.CatalogId;
        }
    }
}
