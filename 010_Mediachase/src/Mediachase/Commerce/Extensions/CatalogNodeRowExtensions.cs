using System.Linq;
using Mediachase.Commerce.Catalog.Dto;

namespace Mediachase.Commerce.Extensions
{
    /// <summary>
    /// This class contains extension methods for CatalogNodeRow.
    /// </summary>
    public static class CatalogNodeRowExtensions
    {
        public static bool EvaluateItemAssetChange(this CatalogNodeDto.CatalogNodeRow row)
        {
            // Checks only assets in the node's DataSet, and the cast requires that DataSet to be a
            // CatalogNodeDto.
            return ((CatalogNodeDto)row.Table.DataSet).CatalogItemAsset.Any(x => x.HasChangesRelatedToNode(row));
        }
    }
}
