/*
 * Links a catalog node or entry to an asset key. It loads the item's DTO with its asset rows,
 * updates the row with that key or adds a new one, then saves the DTO back through the catalog
 * system. The stored asset type is chosen by precedence: an explicit asset type, else the given
 * MIME type, else a MIME type inferred from the asset path. Image MIME types map to the image
 * content type name, and every other type maps to the general media name.
 */
namespace Mediachase.Commerce.Assets.ImportExport
{
	using System;
	using System.Data;
	using System.Linq;

	using EPiServer.ServiceLocation;
	using EPiServer.Web;

	using Mediachase.Commerce.Catalog;
	using Mediachase.Commerce.Catalog.Dto;
	using Mediachase.Commerce.Catalog.Managers;

	public class CatalogItemAssetHelper
	{
		/// <summary>
		/// Lower-cased full interface names serve as the asset type strings stored on asset rows.
		/// </summary>
		private static readonly string MediaContentType = typeof(EPiServer.Core.IContentMedia).FullName.ToLower();
		private static readonly string ImageContentType = typeof(EPiServer.Core.IContentImage).FullName.ToLower();

		private readonly ICatalogSystem _catalogSystem;

		public CatalogItemAssetHelper() : this(ServiceLocator.Current.GetInstance<ICatalogSystem>())
		{
		}

		/// <summary>
		/// Both response groups ask the catalog system for the Assets group when DTOs are loaded
		/// for saving.
		/// </summary>
		private readonly CatalogNodeResponseGroup _nodeResponseGroup = new CatalogNodeResponseGroup(CatalogNodeResponseGroup.ResponseGroup.Assets);
		private readonly CatalogEntryResponseGroup _entryResponseGroup = new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.Assets);

		public CatalogItemAssetHelper(ICatalogSystem catalogSystem)
		{
			this._catalogSystem = catalogSystem;
		}

		public string GetAssetType(string mimeType)
		{
			// The check is a substring match, so "image/png" yields the image type and "video/mp4"
			// yields the media type. A null mimeType throws.
			return mimeType.Contains("image/") ? ImageContentType : MediaContentType;
		}

		public void SaveCatalogItemAsset(CatalogItemAsset catalogItemAsset, string assetKey)
		{
			switch(catalogItemAsset.CatalogItemType)
			{
				case CatalogItemTypeEnum.Node:
					CatalogNodeDto nodeDto = _catalogSystem.GetCatalogNodeDto(catalogItemAsset.CatalogItemCode, _nodeResponseGroup);
					CatalogNodeDto.CatalogItemAssetRow nodeRowItemAsset =
						nodeDto.CatalogItemAsset.FirstOrDefault(x => x.AssetKey == assetKey);
					if(nodeRowItemAsset == null)
					{
						nodeRowItemAsset = nodeDto.CatalogItemAsset.NewCatalogItemAssetRow();
					}

					// Binds the row to the first node row of the loaded DTO, so the code must find
					// a node.
					nodeRowItemAsset.CatalogNodeRow = nodeDto.CatalogNode[0];
					nodeRowItemAsset.AssetType = GetAssetType(catalogItemAsset);
					nodeRowItemAsset.GroupName = catalogItemAsset.GroupName;
					nodeRowItemAsset.SortOrder = catalogItemAsset.SortOrder;
					nodeRowItemAsset.AssetKey = assetKey;

					// A freshly created row stays Detached until it is added, while a row found in
					// the table is already attached and must not be added again.
					if (nodeRowItemAsset.RowState == DataRowState.Detached)
						nodeDto.CatalogItemAsset.AddCatalogItemAssetRow(nodeRowItemAsset);

					_catalogSystem.SaveCatalogNode(nodeDto);
					break;
				case CatalogItemTypeEnum.Entry:
					CatalogEntryDto entryDto = _catalogSystem.GetCatalogEntryDto(catalogItemAsset.CatalogItemCode, _entryResponseGroup);
					CatalogEntryDto.CatalogItemAssetRow entryRowItemAsset =
						entryDto.CatalogItemAsset.FirstOrDefault(x => x.AssetKey == assetKey);
					if(entryRowItemAsset == null)
					{
						entryRowItemAsset = entryDto.CatalogItemAsset.NewCatalogItemAssetRow();
					}

					entryRowItemAsset.CatalogEntryRow = entryDto.CatalogEntry[0];
					entryRowItemAsset.AssetType = GetAssetType(catalogItemAsset);
					entryRowItemAsset.GroupName = catalogItemAsset.GroupName;
					entryRowItemAsset.SortOrder = catalogItemAsset.SortOrder;
					entryRowItemAsset.AssetKey = assetKey;

					if (entryRowItemAsset.RowState == DataRowState.Detached)
						entryDto.CatalogItemAsset.AddCatalogItemAssetRow(entryRowItemAsset);

					_catalogSystem.SaveCatalogEntry(entryDto);
					break;
				default:
					throw new ArgumentException("Invalid catalog item type");
			}
		}

		public string GetAssetType(CatalogItemAsset catalogItemAsset)
		{
			// A non-empty explicit AssetType wins over anything derived from MIME data.
			if(!string.IsNullOrEmpty(catalogItemAsset.AssetType))
			{
				return catalogItemAsset.AssetType;
			}
			// Example: MimeType is empty and AssetPath is "a.jpg", so the mapping gives
			// "image/jpeg" and the result is the image type.
			return !String.IsNullOrEmpty(catalogItemAsset.MimeType) ? GetAssetType(catalogItemAsset.MimeType) : GetAssetType(MimeMapping.GetMimeMapping(catalogItemAsset.AssetPath));
		}
	}
}
