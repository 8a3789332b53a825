using System;
using System.Collections.Generic;

namespace EPiServer.Commerce.Catalog.ContentTypes
{
    /// <summary>
    /// The base of catalog entries as content items.
    /// </summary>
    [Serializable]
    public abstract class EntryContentBase : CatalogContentBase
    {
        /// <summary>
        /// Gets or sets the code of the entry.
        /// </summary>
        public virtual string Code { get; set; }

        /// <summary>
        /// Gets or sets the media (images, files) of the entry.
        /// </summary>
        public virtual IList<CommerceMedia> CommerceMediaCollection { get; set; } = new List<CommerceMedia>();

        /// <summary>
        /// Gets or sets the ids of the markets the entry is excluded from.
        /// </summary>
        public virtual IList<string> MarketFilter { get; set; } = new List<string>();
    }
}
