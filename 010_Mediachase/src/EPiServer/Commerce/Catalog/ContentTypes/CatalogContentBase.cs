using System;
using EPiServer.Core;

namespace EPiServer.Commerce.Catalog.ContentTypes
{
    /// <summary>
    /// The base of the catalog content: catalogs, nodes and entries as content items.
    /// </summary>
    [Serializable]
    public abstract class CatalogContentBase : ContentData, IContent
    {
        /// <inheritdoc />
        public virtual string Name { get; set; }

        /// <inheritdoc />
        public virtual ContentReference ContentLink { get; set; }

        /// <inheritdoc />
        public virtual ContentReference ParentLink { get; set; }

        /// <inheritdoc />
        public virtual Guid ContentGuid { get; set; }

        /// <inheritdoc />
        public virtual int ContentTypeID { get; set; }

        /// <inheritdoc />
        public virtual bool IsDeleted { get; set; }
    }
}
