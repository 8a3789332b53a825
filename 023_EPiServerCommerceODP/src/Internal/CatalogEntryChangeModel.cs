/*
 * Holds the id of one changed catalog entry and the time it was modified.
 */
using System;

namespace EPiServer.Commerce.ODP.Internal
{
    public class CatalogEntryChangeModel
    {
        public int EntryId { get; set; }

        public DateTime Modified { get; set; }
    }
}
