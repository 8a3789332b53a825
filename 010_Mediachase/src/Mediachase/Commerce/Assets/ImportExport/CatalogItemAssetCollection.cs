/*
 * Plain serializable data types describing assets linked to catalog items: one asset record, and a
 * collection that carries an array of them together with a count.
 */
using System;
using EPiServer.Framework.Blobs;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Search;
using Mediachase.Data;

namespace Mediachase.Commerce.Assets.ImportExport
{
    [Serializable]
    public class CatalogItemAsset
    {
        public CatalogItemAsset()
        {
        }

        /// <summary>
        /// Every value is stored as given with no checks; SortOrder is 0 when the argument is
        /// omitted.
        /// </summary>
        public CatalogItemAsset(CatalogItemTypeEnum catalogItemType, string catalogItemCode, string assetPath, string assetName, string assetType, string mimeType, string groupName, int sortOrder = 0)
        {
            CatalogItemType = catalogItemType;
            CatalogItemCode = catalogItemCode;
            AssetPath = assetPath;
            AssetName = assetName;
            AssetType = assetType;
            MimeType = mimeType;
            GroupName = groupName;
            SortOrder = sortOrder;
        }

        public CatalogItemTypeEnum CatalogItemType { get; set; }

        public string CatalogItemCode { get; set; }

        public string AssetPath { get; set; }

        public string AssetName { get; set; }

        public string AssetType { get; set; }

        public string MimeType { get; set; }

        public string GroupName { get; set; }

        public int SortOrder { get; set; }
    }

    [Serializable]
    public class CatalogItemAssetCollection
    {
        public CatalogItemAsset[] CatalogItemAssets { get; set; }

        /// <summary>
        /// Set separately from CatalogItemAssets; nothing here keeps it equal to the array length.
        /// </summary>
        public int TotalCount { get; set; }

        public CatalogItemAssetCollection()  {
        }
    }
}
