using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;

namespace Mediachase.Commerce.Catalog.Internal
{
    /// <summary>
    /// Helper methods for the <see cref="ICatalogSystem"/> interface which may not be present in other implementations
    /// of the interface.
    /// </summary>
    public static class CatalogSystemExtensions
    {
        /// <summary>
        /// Returns a dataset containing the specified catalog nodes and optional additional information
        /// about child relations, etc., dependent on the specified getNodeOptions
        /// </summary>
        /// <param name="catalogContext">the <see cref="ICatalogSystem"/> to extend</param>
        /// <param name="catalogNodeIds">the unique identifiers of the catalog nodes to retrieve</param>
        /// <param name="responseGroup">the <see cref="CatalogNodeResponseGroup"/> describing what to include in the result set</param>
        /// <returns>a catalog node dataset containing the requested information</returns>
        public static CatalogNodeDto GetCatalogNodesDto(this ICatalogSystem catalogContext, int[] catalogNodeIds, CatalogNodeResponseGroup responseGroup)
        {
            // Prefer the batched implementation when available, avoiding one call per node.
            if (catalogContext is ICatalogSystemEx ex)
            {
                return ex.GetCatalogNodesDto(catalogNodeIds, responseGroup);
            }

            // Compatibility for implementations of ICatalogSystem that don't implement the ICatalogSystemEx
            return GetCatalogNodesDtoCompatible(catalogContext, catalogNodeIds, responseGroup);
        }

        /// <summary>
        /// Fallback that issues one GetCatalogNodeDto call per id and merges only the node, SEO and
        /// asset tables; any other tables the response group would fill are left empty here. With
        /// three ids this makes three round trips.
        /// </summary>
        private static CatalogNodeDto GetCatalogNodesDtoCompatible(ICatalogSystem catalogContext, int[] catalogNodes, CatalogNodeResponseGroup responseGroup)
        {
            var resultDto = new CatalogNodeDto();
            foreach (var nodeId in catalogNodes)
            {
                var nodeDTO = catalogContext.GetCatalogNodeDto(nodeId, responseGroup);
                foreach (CatalogNodeDto.CatalogNodeRow nodeRow in nodeDTO.CatalogNode)
                {
                    // ImportRow copies the row into the result table; duplicate ids in the input
                    // can therefore produce duplicate rows.
                    resultDto.CatalogNode.ImportRow(nodeRow);
                }

                foreach (CatalogNodeDto.CatalogItemSeoRow seoRow in nodeDTO.CatalogItemSeo)
                {
                    resultDto.CatalogItemSeo.ImportRow(seoRow);
                }

                foreach (CatalogNodeDto.CatalogItemAssetRow assetRow in nodeDTO.CatalogItemAsset)
                {
                    resultDto.CatalogItemAsset.ImportRow(assetRow);
                }
            }

            return resultDto;
        }
    }
}
