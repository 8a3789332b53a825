using System;

namespace EPiServer.Commerce.Catalog.ContentTypes
{
    /// <summary>
    /// A catalog node or entry moved to the archive catalog, with where it came from.
    /// </summary>
    public class ArchivedItem
    {
        /// <summary>Gets or sets the id of the archive record.</summary>
        public int CatalogArchivedId { get; set; }

        /// <summary>Gets or sets the id of the archived node, or null for an entry.</summary>
        public int? CatalogNodeId { get; set; }

        /// <summary>Gets or sets the id of the archived entry, or null for a node.</summary>
        public int? CatalogEntryId { get; set; }

        /// <summary>Gets or sets when the item was archived.</summary>
        public DateTime ArchivedDate { get; set; }

        /// <summary>Gets or sets the catalog the item was in.</summary>
        public int OriginalCatalogId { get; set; }

        /// <summary>Gets or sets the node the item was under.</summary>
        public int OriginalParentId { get; set; }

        /// <summary>Gets or sets the name of the item.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the user who archived the item.</summary>
        public string ArchivedBy { get; set; }
    }
}
