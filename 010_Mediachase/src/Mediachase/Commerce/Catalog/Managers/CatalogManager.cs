using Mediachase.Commerce.Catalog.Dto;

namespace Mediachase.Commerce.Catalog.Managers
{
    /// <summary>
    /// Reads catalogs through the catalog system that the service locator gives.
    /// </summary>
    public static class CatalogManager
    {
        /// <summary>
        /// Gets a catalog with the parts the response group asks for.
        /// </summary>
        public static CatalogDto GetCatalogDto(int catalogId, CatalogResponseGroup responseGroup)
        {
            return CatalogContext.Current.GetCatalogDto(catalogId, responseGroup);
        }
    }
}
