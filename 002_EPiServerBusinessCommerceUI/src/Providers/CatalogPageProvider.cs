using Mediachase.Commerce.Catalog;

namespace EPiServer.Business.Commerce.Providers
{
    /// <summary>
    /// The catalog's page provider: the catalog data it shows comes from the catalog cache.
    /// </summary>
    public class CatalogPageProvider
    {
        /// <summary>
        /// Drops the cached catalog data, so the next read goes to the database.
        /// </summary>
        public static void ClearCacheData()
        {
            CatalogCache.Clear();
        }
    }
}
