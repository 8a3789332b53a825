using System;
using EPiServer.Common;

namespace EPiServer.Business.Commerce.DynamicEntities
{
    /// <summary>
    /// The community entity that stands for a catalog entry shown on a page: comments, ratings and
    /// reports on a product refer to it. Its unique id is the page's, its id the catalog entry's.
    /// </summary>
    public class ProductEntity : ICommunityEntity
    {
        public ProductEntity(Guid pageId, int catalogEntryId)
        {
            UniqueID = pageId;
            CatalogEntryId = catalogEntryId;
        }

        public Guid UniqueID { get; private set; }

        public int ID
        {
            get { return CatalogEntryId; }
        }

        public int CatalogEntryId { get; private set; }
    }
}
