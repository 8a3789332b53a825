using Mediachase.Commerce.Catalog.Dto;
using System.Data;

namespace Mediachase.Commerce.Extensions
{
    /// <summary>
    /// This class contains extension methods for CatalogItemAssetRow.
    /// </summary>
    public static class CatalogItemAssetRowExtensions
    {
        /// <summary>
        /// Determines whether this catalog item asset row has any changes related to the specified catalog entry row.
        /// </summary>
        /// <param name="assetRow">The catalog item asset row.</param>
        /// <param name="entryRow">The catalog entry row.</param>
        /// <returns>true if the catalog item asset has any changes related to the specified catalog entry otherwise; false.</returns>
        public static bool HasChangesRelatedToEntry(this CatalogEntryDto.CatalogItemAssetRow assetRow, CatalogEntryDto.CatalogEntryRow entryRow)
        {
            return HasChanges(assetRow, "CatalogEntryId", entryRow.CatalogEntryId);
        }

        /// <summary>
        /// Determines whether this catalog item asset row has any changes related to the specified catalog node row.
        /// </summary>
        /// <param name="assetRow">The catalog item asset row.</param>
        /// <param name="nodeRow">The catalog node row.</param>
        /// <returns>true if the catalog item asset has any changes related to the specified catalog node otherwise; false.</returns>
        public static bool HasChangesRelatedToNode(this CatalogNodeDto.CatalogItemAssetRow assetRow, CatalogNodeDto.CatalogNodeRow nodeRow)
        {
            return HasChanges(assetRow, "CatalogNodeId", nodeRow.CatalogNodeId);
        }

        private static bool HasChanges(DataRow assetRow, string relatedIdColumn, int relatedId)
        {
            // Added and Modified rows are matched on their current id.
            if (assetRow.RowState != DataRowState.Deleted && assetRow.RowState != DataRowState.Unchanged)
            {
                return (int)assetRow[relatedIdColumn, DataRowVersion.Current] == relatedId;
            }

            // Deleted rows have no current version, so the original id is used. Unchanged and
            // Detached rows never count as changed.
            return assetRow.RowState == DataRowState.Deleted && (int)assetRow[relatedIdColumn, DataRowVersion.Original] == relatedId;
        }
    }
}
