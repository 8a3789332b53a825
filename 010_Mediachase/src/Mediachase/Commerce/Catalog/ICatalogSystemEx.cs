using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Internal extension that loads several nodes at once by their ids.
    /// </summary>
    interface ICatalogSystemEx
    {
        /// <summary>
        /// Gets the catalog nodes DTO.
        /// </summary>
        CatalogNodeDto GetCatalogNodesDto(int[] catalogNodeIds, CatalogNodeResponseGroup responseGroup);
    }
}
