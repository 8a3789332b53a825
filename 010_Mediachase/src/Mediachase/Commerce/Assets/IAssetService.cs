using System.Collections.Generic;
using Mediachase.Commerce.Catalog.Dto;

namespace Mediachase.Commerce.Assets
{
    /// <summary>
    /// Represents the commerce asset service interface
    /// </summary>
    public interface IAssetService
    {
        /// <summary>
        /// Sets the assets to entries
        /// </summary>
        /// <param name="assetRows">The asset rows.</param>
        /// <param name="entry">The entry.</param>
        void CommitAssetsToEntry(IEnumerable<CatalogEntryDto.CatalogItemAssetRow> assetRows, CatalogEntryDto entry);

        /// <summary>
        /// Sets the assets to nodes
        /// </summary>
        /// <param name="assetRows">The asset rows.</param>
        /// <param name="node">The node.</param>
        void CommitAssetsToNode(IEnumerable<CatalogNodeDto.CatalogItemAssetRow> assetRows, CatalogNodeDto node); 
    }

    /// <summary>
    /// Extends IAssetService with an explicit id for entries or nodes in the Added state. Such an
    /// id is not yet available from the DTO until it is saved.
    /// </summary>
    public interface IAssetServiceEx : IAssetService
    {
        /// <summary>
        /// Sets the assets to entries
        /// </summary>
        /// <param name="assetRows">The asset rows.</param>
        /// <param name="entry">The entry.</param>
        /// <param name="entryId">The id of entry when it's Added state</param>
        void CommitAssetsToEntry(IEnumerable<CatalogEntryDto.CatalogItemAssetRow> assetRows, CatalogEntryDto entry, int entryId);

        /// <summary>
        /// Sets the assets to nodes
        /// </summary>
        /// <param name="assetRows">The asset rows.</param>
        /// <param name="node">The node.</param>
        /// <param name="nodeId">The id of node when it's Added state</param>
        void CommitAssetsToNode(IEnumerable<CatalogNodeDto.CatalogItemAssetRow> assetRows, CatalogNodeDto node, int nodeId);
    }
}
