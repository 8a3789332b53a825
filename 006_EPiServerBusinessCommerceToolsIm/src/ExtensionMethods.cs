using System;
using System.Data;
using System.IO;
using System.Linq;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Assets;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;

namespace EPiServer.Business.Commerce.Tools.ImportAsset
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Attach an FolderElementEntity asset object into a CatalogEntryDto object if not exist
        /// </summary>
        /// <param name="productDto">Input CatalogEntryDto object</param>
        /// <param name="assetElement">Asset FolderElementEntity object to be attached</param>
        /// <param name="groupName">Group name, "Small" or "Medium"</param>
        /// <returns>Desciptive message</returns>
        public static ResultMessage AttachAssetIfNotExist(this CatalogEntryDto productDto, FolderElementEntity assetElement, string groupName)
        {
            var result = new ResultMessage();

            // Null inputs return a message instead of throwing, so a missing source image shows as
            // "Ignored" in the row output.
            if (productDto == null || assetElement == null)
            {
                result.Message = "Ignored (Inputs are null)";
                return result;
            }

            // The duplicate check compares only the asset key, ignoring group name,
            // case-insensitively. This keeps reruns idempotent.
            var isAssetExist =
                productDto.CatalogItemAsset
                          .Any(r => r.AssetKey.Equals(assetElement.PrimaryKeyId.Value.ToString(), StringComparison.OrdinalIgnoreCase));

            if (!isAssetExist)
            {
                // add new asset entity into this product because this product didnot have this asset
                var productItemAssetRow = productDto.CatalogItemAsset.NewCatalogItemAssetRow();
                productItemAssetRow.AssetKey = assetElement.PrimaryKeyId.Value.ToString();
                productItemAssetRow.AssetType = "file";
                // Assumes the DTO holds exactly the one entry looked up by code. Only the first
                // row is used.
                productItemAssetRow.CatalogEntryId = productDto.CatalogEntry[0].CatalogEntryId;
                productItemAssetRow.GroupName = groupName;
                productItemAssetRow.SortOrder = 0;

                // A new row is detached until added. The check avoids adding a row that is already
                // in the table.
                if (productItemAssetRow.RowState == DataRowState.Detached)
                {
                    productDto.CatalogItemAsset.Rows.Add(productItemAssetRow);
                }
                CatalogContext.Current.SaveCatalogEntry(productDto);

                // Argument {0} is the product code, so the asset path reads code/group/name.
                result.Message = string.Format("Successfully attach productCode <{0}> with asset <{0}/{1}/{2}>", productDto.CatalogEntry[0].Code, groupName, assetElement.Name);
            }
            else
            {
                result.Message = string.Format("Bypass duplicated processing productCode <{0}> with asset <{0}/{1}/{2}>", productDto.CatalogEntry[0].Code, groupName, assetElement.Name);
            }

            return result;
        }

        /// <summary>
        /// Return the first child folder of specified parentId folderEntity
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="folderName"></param>
        /// <returns>The existing folder, or a newly created one if it did not exist</returns>
        public static FolderEntity GetOrCreateFolderEntity(PrimaryKeyId parentId, string folderName)
        {
            // Takes the first case-insensitive match, so duplicate names that differ only in case
            // resolve to whichever comes first.
            var result = FolderEntity.GetChildFolders(parentId).FirstOrDefault(x => x.Name.Equals(folderName, StringComparison.OrdinalIgnoreCase));

            if (result == null)
            {
                result = CreateFolderEntity(parentId, folderName);
            }

            return result;
        }

        /// <summary>
        /// Return the first child folder of specified parent folderEntity
        /// </summary>
        /// <param name="parentEntity"></param>
        /// <param name="folderName"></param>
        /// <returns>The existing folder, or a newly created one if it did not exist</returns>
        public static FolderEntity GetOrCreateFolderEntity(this FolderEntity parentEntity, string folderName)
        {
            return GetOrCreateFolderEntity(parentEntity.PrimaryKeyId.Value, folderName);
        }

        /// <summary>
        /// Create a FolderEntity object if the expected child folder not exist yet
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="folderName"></param>
        /// <returns></returns>
        private static FolderEntity CreateFolderEntity(PrimaryKeyId parentId, string folderName)
        {
            var result = new FolderEntity { Name = folderName };
            // The entity must be created and given its key before Move can place it under the
            // parent.
            result.PrimaryKeyId = BusinessManager.Create(result);
            FolderEntity.Move(result, parentId);
            return result;
        }

        /// <summary>
        /// Create a Asset FolderElement object from local parent folder if not exist yet
        /// </summary>
        /// <param name="parentFolderEntity"></param>
        /// <param name="assetName"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static FolderElementEntity GetOrCreateElementEntity(this FolderEntity parentFolderEntity, string assetName, string filePath)
        {
            var elementEntity = FolderEntity.GetChildElements(parentFolderEntity.PrimaryKeyId.Value)
                                                                     .FirstOrDefault(e => e.Name.Equals(assetName, StringComparison.OrdinalIgnoreCase));
            if (elementEntity == null)
            {
                elementEntity = CreateElementEntityFromImageFile(parentFolderEntity.PrimaryKeyId.Value, assetName, filePath);
            }
            return elementEntity;
        }

        /// <summary>
        /// Create an asset FolderElement object from a local file
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="assetName"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private static FolderElementEntity CreateElementEntityFromImageFile(PrimaryKeyId parentId, string assetName, string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }

            // The stream is closed only on success. If Create throws, the file handle stays open
            // until finalization.
            var fs = File.OpenRead(filePath);
            // The parent key is cast to int, so this relies on folder keys being integer-based.
            var result = FolderElementEntity.Create((int)parentId, assetName, fs, Guid.Empty);
            fs.Close();

            return result;
        }

    }
}
