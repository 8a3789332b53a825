using EPiServer.Core;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// ReferenceConverter extension methods
    /// </summary>
    public static class ReferenceConverterExtensions
    {
        /// <summary>
        /// Gets the entry reference.
        /// </summary>
        /// <param name="referenceConverter">The reference converter.</param>
        /// <param name="objectId">The object id.</param>
        /// <returns></returns>
        public static ContentReference GetEntryContentLink(this ReferenceConverter referenceConverter, int objectId)
        {
            // Passes 0 as the version id; use the overload with a version id to pick one.
            return referenceConverter.GetContentLink(objectId, CatalogContentType.CatalogEntry, 0);
        }

        /// <summary>
        /// Gets the entry reference.
        /// </summary>
        /// <param name="referenceConverter">The reference converter.</param>
        /// <param name="objectId">The object id.</param>
        /// <param name="versionId">The version id.</param>
        /// <returns></returns>
        public static ContentReference GetEntryContentLink(this ReferenceConverter referenceConverter, int objectId, int versionId)
        {
            // The version id is forwarded unchanged.
            return referenceConverter.GetContentLink(objectId, CatalogContentType.CatalogEntry, versionId);
        }

        /// <summary>
        /// Gets the node reference.
        /// </summary>
        /// <param name="referenceConverter">The reference converter.</param>
        /// <param name="objectId">The object id.</param>
        /// <returns></returns>
        public static ContentReference GetNodeContentLink(this ReferenceConverter referenceConverter, int objectId)
        {
            return referenceConverter.GetContentLink(objectId, CatalogContentType.CatalogNode, 0);
        }

        /// <summary>
        /// Same lookup as the single-argument node overload, but with a caller-chosen version id
        /// instead of 0.
        /// </summary>
        public static ContentReference GetNodeContentLink(this ReferenceConverter referenceConverter, int objectId, int versionId)
        {
            return referenceConverter.GetContentLink(objectId, CatalogContentType.CatalogNode, versionId);
        }

        /// <summary>
        /// Gets the catalog reference.
        /// </summary>
        /// <param name="referenceConverter">The reference converter.</param>
        /// <param name="objectId">The object id.</param>
        /// <returns></returns>
        public static ContentReference GetCatalogContentLink(this ReferenceConverter referenceConverter, int objectId)
        {
            // There is no catalog overload taking a version id; this one always passes 0.
            return referenceConverter.GetContentLink(objectId, CatalogContentType.Catalog, 0);
        }
    }
}
