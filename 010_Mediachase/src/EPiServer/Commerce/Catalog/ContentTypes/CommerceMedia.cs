using System;
using EPiServer.Core;

namespace EPiServer.Commerce.Catalog.ContentTypes
{
    /// <summary>
    /// A media item (image, file) linked to a catalog item.
    /// </summary>
    [Serializable]
    public class CommerceMedia
    {
        /// <summary>
        /// Gets or sets the link of the media content.
        /// </summary>
        public ContentReference AssetLink { get; set; }
    }
}
