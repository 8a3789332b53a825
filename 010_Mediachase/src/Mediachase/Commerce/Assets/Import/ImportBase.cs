/*
 * Base class for asset importers that find asset files in group subfolders under a root path and
 * attach them to catalog entries. Subclasses implement DoImport. The shared members load an entry
 * DTO with its assets, add file asset rows for keys not yet attached, save the entry, and find
 * which group folders hold a given file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;

namespace Mediachase.Commerce.Assets.Import
{
    public abstract class ImportBase
    {
        private string[] _assetGroups;

        public string AssetPath { get; }

        public string[] AssetGroups
        {
            get
            {
                // Computed on first read and then cached; each group is the last
                // backslash-separated part of a subfolder path, e.g. "C:\assets\small" gives
                // "small".
                if (_assetGroups == null)
                    _assetGroups = Directory.GetDirectories(AssetPath).Select(s => s.Substring(s.LastIndexOf('\\') + 1)).ToArray();

                return _assetGroups;
            }
        }

        private static readonly CatalogEntryResponseGroup _assetResponseGroup = new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.Assets);

        public ImportBase(string assetPath)
        {
            AssetPath = assetPath;
        }

        public abstract void DoImport(IEnumerable<AssetMapping> entries);

        public void AssociateAssetsWithProduct(IEnumerable<AssetWrapper> assets, CatalogEntryDto productDto)
        {
            // The filter runs lazily for each element, so when several wrappers share a key
            // (compared case-insensitively) only the first is added.
            foreach (var assetElement in assets.Where(assetElement => !IsAlreadyAssociated(productDto, assetElement.AssetKey)))
                AddAssociation(productDto, assetElement);

            // Saved even when no row was added.
            CatalogContext.Current.SaveCatalogEntry(productDto);
        }

        private bool IsAlreadyAssociated(CatalogEntryDto productDto, string key)
        {
            return productDto.CatalogItemAsset.Any(r => r.AssetKey.Equals(key, StringComparison.OrdinalIgnoreCase));
        }

        private void AddAssociation(CatalogEntryDto productDto, AssetWrapper assetElement)
        {
            var row = productDto.CatalogItemAsset.NewCatalogItemAssetRow();
            row.AssetKey = assetElement.AssetKey;
            row.AssetType = "file";
            // Uses the first entry row's id, so the DTO must hold at least one entry, as
            // GetProductDto ensures.
            row.CatalogEntryId = productDto.CatalogEntry[0].CatalogEntryId;
            row.GroupName = assetElement.Group;
            row.SortOrder = 0;
            if (row.RowState == System.Data.DataRowState.Detached)
                productDto.CatalogItemAsset.Rows.Add(row);
        }

        public CatalogEntryDto GetProductDto(string productCode)
        {
            var dto = CatalogContext.Current.GetCatalogEntryDto(productCode, _assetResponseGroup);

            // Returns null both when no DTO comes back and when it holds no entry rows, so callers
            // test a single value.
            return dto == null || dto.CatalogEntry.Count <= 0 ? null : dto;
        }

        public IEnumerable<string> ValidAssetGroups(string assetName)
        {
            // Keeps the groups whose folder holds a file of that name.
            return AssetGroups.Where(g => File.Exists(FullAssetPath(g, assetName)));
        }

        public string FullAssetPath(params string[] segments)
        {
            var path = AssetPath;
            // Path.Combine drops everything before a segment that is rooted.
            foreach (var segment in segments)
                path = Path.Combine(path, segment);
            return path;
        }
    }
}
