using EPiServer.Events.Clients;

namespace Mediachase.Commerce.Catalog.Events
{
	/// <summary>
	/// Provides information on the deleting of a <see cref="Entry"/>.
	/// </summary>
	public partial class DeletedEntryEventArgs : EntryEventArgs
	{
        /// <summary>
        /// Gets the identifier of the entry that is deleted.
        /// </summary>
        /// <value>The deleted entry's id.</value>
        public int EntryId { get; }

        /// <summary>
        /// Gets the id of the catalog where the entry was deleted from.
        /// </summary>
        /// <value>The catalog from where the deleted entry was deleted.</value>
        public int CatalogId { get; }
        
        /// <summary>
		/// Initializes a new instance of the <see cref="DeletedEntryEventArgs"/> class.
		/// </summary>
		/// <param name="entryId">The id of the deleted entry.</param>
		/// <param name="catalogId">The id of the catalog.</param>
		public DeletedEntryEventArgs(int entryId, int catalogId) : this(new EntryChange(ChangeType.Deleted, entryId, catalogId))
        {
	    }
	}
}
