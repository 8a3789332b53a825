/*
 * Builds catalog asset rows that link asset keys to catalog entries and catalog nodes, taking each
 * row's asset type from the MIME type of the asset's file name. Entry association works on a
 * dictionary from product code to mappings, and it loads any entry missing from the given DTO
 * before adding that entry's rows. Node association attaches every mapping to the DTO's first
 * node. Nothing is saved here; the rows are only added to the DTOs passed in.
 */
using System;
using System.Linq;
using EPiServer.Core;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using System.Collections.Generic;
using Mediachase.Commerce.Catalog.Managers;

namespace Mediachase.Commerce.Assets.Import
{
    public static class EntryAssetsHelper
    {
        /// <summary>
        /// Lower-cased full type names; GetAssetType returns these exact instances, and
        /// IsAssetTypeValid compares against them.
        /// </summary>
        private static readonly string MediaContentType = typeof(IContentMedia).FullName.ToLower();
        private static readonly string ImageContentType = typeof(IContentImage).FullName.ToLower();

        public static void AssociateAssetsWithEntries(CatalogEntryDto entryDto, Dictionary<string, List<AssetMapping>> mappings)
        {
            foreach (var assetElement in mappings)
            {
                int entryId;
                // Codes are matched ordinally and case-sensitively.
                if (!entryDto.CatalogEntry.Any(e => e.Code.Equals(assetElement.Key)))
                {
                    // An entry missing from the DTO is fetched with only the Assets response group
                    // and its row is copied in; a code with no catalog entry is skipped along with
                    // all its mappings.
                    var dto = CatalogContext.Current.GetCatalogEntryDto(assetElement.Key, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.Assets));
                    if (!dto.CatalogEntry.Any())
                        continue;
                    var row = dto.CatalogEntry[0];
                    if (!entryDto.CatalogEntry.Contains(row))
                        entryDto.CatalogEntry.ImportRow(row);

                    entryId = row.CatalogEntryId;
                }
                else
                    entryId = entryDto.CatalogEntry.First(e => e.Code.Equals(assetElement.Key)).CatalogEntryId;

                foreach (var assetMapping in assetElement.Value)
                {
                    var assetRow = entryDto.CatalogItemAsset.NewCatalogItemAssetRow();
                    assetRow.AssetKey = assetMapping.AssetKey;
                    assetRow.AssetType = GetAssetType(assetMapping);
                    assetRow.CatalogEntryId = entryId;
                    // Entry asset rows always get group "small" and sort order 0, while node rows
                    // take their order from SoftOrder.
                    assetRow.GroupName = "small";
                    assetRow.SortOrder = 0;
                    if (assetRow.RowState == System.Data.DataRowState.Detached)
                        entryDto.CatalogItemAsset.Rows.Add(assetRow);
                }
            }
        }

        public static void AssociateAssetsWithCatalogNode(CatalogNodeDto catalogNodeDto, IEnumerable<AssetMapping> assets)
        {
            // A DTO with no node rows gets no asset rows.
            if (catalogNodeDto.CatalogNode.Count == 0)
                return;

            foreach (var assetMapping in assets)
            {
                var assetRow = catalogNodeDto.CatalogItemAsset.NewCatalogItemAssetRow();
                assetRow.AssetKey = assetMapping.AssetKey;
                assetRow.AssetType = GetAssetType(assetMapping);
                assetRow.CatalogNodeId = catalogNodeDto.CatalogNode[0].CatalogNodeId;
                assetRow.GroupName = "small";
                assetRow.SortOrder = assetMapping.SoftOrder;
                if (assetRow.RowState == System.Data.DataRowState.Detached)
                    catalogNodeDto.CatalogItemAsset.Rows.Add(assetRow);
            }
        }

        private static string GetAssetType(AssetMapping asset)
        {
            return GetAssetType(asset.AssetName);
        }

        public static string GetAssetType(string assetName)
        {
            var mimeType = ServiceLocator.Current.GetInstance<IMimeTypeResolver>().GetMimeMapping(assetName);
            // Any MIME type containing "image/" counts as an image; all other types, including
            // unknown ones, fall back to the media type.
            if (!mimeType.Contains("image/"))
                return MediaContentType;

            return ImageContentType;
        }

        internal static bool IsAssetTypeValid(string assetType, string assetName)
        {
            if (string.IsNullOrWhiteSpace(assetType))
                return false;

            // Rejects a blank type, and rejects a type naming IContentMedia (in any case) when the
            // name resolves to an image type such as image/png; every other non-blank value
            // passes.
            if (assetType.Equals(typeof(IContentMedia).FullName, StringComparison.OrdinalIgnoreCase) && GetAssetType(assetName) == ImageContentType)
            {
                return false;
            }

            return true;
        }
    }
}
