using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    /// <summary>
    /// Reads the assets linked to a catalog entry (its CatalogItemAsset rows), by asset group. An
    /// asset row's group name is the group's name without "AssetGroup" ("Small", "Medium",
    /// "ExternalResource"), compared ignoring case; its key is the asset's site-relative path.
    /// </summary>
    public class AssetController
    {
        private readonly Entry _entry;

        public AssetController(Entry entry)
        {
            _entry = entry;
        }

        /// <summary>
        /// Gets the paths of all the entry's assets in the group, in their sort order.
        /// </summary>
        public IEnumerable<string> GetAllFullPath(AssetGroup assetGroup)
        {
            return GetAssets().Where(asset => IsInGroup(asset, assetGroup)).Select(asset => asset.AssetKey).ToList();
        }

        /// <summary>
        /// Gets the path of the entry's first asset in the group; with <paramref name="anyGroupWhenNone"/>,
        /// the first asset of any group when the group has none. An empty string when there is none.
        /// </summary>
        public string GetFullPath(AssetGroup assetGroup, bool anyGroupWhenNone)
        {
            var assets = GetAssets();
            var asset = assets.FirstOrDefault(row => IsInGroup(row, assetGroup));
            if (asset == null && anyGroupWhenNone)
            {
                asset = assets.FirstOrDefault();
            }

            return asset == null ? string.Empty : asset.AssetKey;
        }

        private static bool IsInGroup(CatalogEntryDto.CatalogItemAssetRow asset, AssetGroup assetGroup)
        {
            string groupName = assetGroup.ToString();
            groupName = groupName.Substring(0, groupName.Length - "AssetGroup".Length);
            return string.Equals(asset.GroupName, groupName, StringComparison.OrdinalIgnoreCase);
        }

        private List<CatalogEntryDto.CatalogItemAssetRow> GetAssets()
        {
            if (_entry == null)
            {
                return new List<CatalogEntryDto.CatalogItemAssetRow>();
            }

            CatalogEntryDto dto = CatalogContext.Current.GetCatalogEntryDto(_entry.CatalogEntryId, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.Assets));
            return dto.CatalogItemAsset.Where(row => row.CatalogEntryId == _entry.CatalogEntryId).OrderBy(row => row.SortOrder).ToList();
        }
    }
}
