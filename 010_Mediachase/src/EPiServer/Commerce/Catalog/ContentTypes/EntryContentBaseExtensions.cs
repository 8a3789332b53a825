using System.Collections.Generic;
using EPiServer.Commerce.Catalog.Linking;
using EPiServer.Core;

namespace EPiServer.Commerce.Catalog.ContentTypes
{
    /// <summary>
    /// Reads the relations of catalog entries.
    /// </summary>
    public static class EntryContentBaseExtensions
    {
        /// <summary>
        /// Gets the links of the entries that hold the entry, in sort order.
        /// </summary>
        /// <param name="entry">The held entry.</param>
        /// <param name="relationRepository">The relations to read.</param>
        public static IEnumerable<ContentReference> GetParentEntries(this EntryContentBase entry, IRelationRepository relationRepository)
        {
            return relationRepository.GetParents(entry.ContentLink);
        }
    }
}
