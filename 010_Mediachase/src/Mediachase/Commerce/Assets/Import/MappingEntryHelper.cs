/*
 * Collects asset-to-catalog-item mappings during an import and later writes them to the catalog in
 * bulk. AddMapping sorts each mapping by its IsProduct flag into one of two static dictionaries
 * keyed by code, so mappings from every call accumulate for the life of the process.
 * AssociateAssetsWithProduct then saves the product mappings in batches of 100 through
 * EntryAssetsHelper, and AssociateAssetsWithCatalogNode loads, updates and saves one node per
 * code; both read only what AddMapping has stored beforehand. The two UpdateAssetType methods are
 * separate passes that page through every catalog entry or node, rewrite asset types that do not
 * fit a given MIME type map, and then drop the affected cache keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Internal;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Search;
using Mediachase.Commerce.Shared;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Assets.Import
{
    public static class MappingEntryHelper
    {
        /// <summary>
        /// Resolved through the service locator and shared by every method here for searching and
        /// for saving entries and nodes.
        /// </summary>
        private static Injected<ICatalogSystem> catalogSystem;
        /// <summary>
        /// Mappings whose IsProduct is true, keyed by product code; read by
        /// AssociateAssetsWithProduct.
        /// </summary>
        private static readonly Dictionary<string, List<AssetMapping>> entryMapping = new Dictionary<string, List<AssetMapping>>();
        /// <summary>
        /// Mappings whose IsProduct is false, keyed by code; read by
        /// AssociateAssetsWithCatalogNode, which passes each key to GetCatalogNodeDto.
        /// </summary>
        private static readonly Dictionary<string, List<AssetMapping>> catalogMapping = new Dictionary<string, List<AssetMapping>>();

        public static void AddMapping(string productCode, AssetMapping mappingEntry)
        {
            // Mappings without an asset key are dropped silently and never reach either
            // dictionary.
            if (string.IsNullOrEmpty(mappingEntry.AssetKey))
            {
                return;
            }

            Dictionary<string, List<AssetMapping>> mapping;
            if (mappingEntry.IsProduct)
            {
                mapping = entryMapping;
            }
            else
            {
                mapping = catalogMapping;
            }

            List<AssetMapping> assets;
            // The first mapping for a code creates its list and later ones append to it, so a code
            // can carry several assets in the order they were added.
            if (!mapping.TryGetValue(productCode, out assets))
            {
                assets = new List<AssetMapping>();
                assets.Add(mappingEntry);
                mapping.Add(productCode, assets);
            }
            else
            {
                assets.Add(mappingEntry);
                mapping[productCode] = assets;
            }
        }

        public static void AssociateAssetsWithProduct()
        {
            // Overload for callers without a messenger: progress text goes to standard output.
            var progressMessenger = new ConsoleProgressMessenger();
            AssociateAssetsWithProduct(progressMessenger);
        }

        public static void AssociateAssetsWithProduct(IProgressMessenger progressMessenger)
        {
            progressMessenger.AddProgressMessageText("Updating Catalog Assets...", false, 0);
            // Walks the dictionary in windows of 100 keys; with 250 codes it runs for i = 0, 100
            // and 200 and reports 0 to 99, 100 to 199 and 200 to 249.
            for (int i = 0; i < entryMapping.Count; i += 100)
            {
                Dictionary<string, List<AssetMapping>> currentMappings = entryMapping.Skip(i)
                    .Take(100)
                    .ToDictionary(item => item.Key, item => item.Value);
                progressMessenger.AddProgressMessageText($"Updating Catalog Assets...{i} to {i + currentMappings.Count -1}", false, 0);
                UpdateCatalogAssets(currentMappings);
            }
        }

        private static void UpdateCatalogAssets(Dictionary<string, List<AssetMapping>> mappings)
        {
            // Each batch starts from one empty DTO that EntryAssetsHelper fills for every code in
            // the batch, so the whole batch is saved by a single SaveCatalogEntry call.
            CatalogEntryDto saveDto = new CatalogEntryDto();
            EntryAssetsHelper.AssociateAssetsWithEntries(saveDto, mappings);
            catalogSystem.Service.SaveCatalogEntry(saveDto);
        }

        internal static void UpdateAssetTypeForEntries(IProgressMessenger progressMessenger, Dictionary<string, string> assetMapping)
        {
            CatalogSearchOptions catalogOptions = new CatalogSearchOptions();
            CatalogSearchParameters catalogParameters = new CatalogSearchParameters();
            int totalRecords = 0;

            // This first search only obtains the total count that bounds the paging loop; its
            // returned DTO is discarded.
            catalogSystem.Service.FindItemsDto(catalogParameters, catalogOptions, ref totalRecords);

            int curPosition = 0;
            // Pages of 500 start at 0, and each page search passes totalRecords by ref again, so
            // the bound follows the latest count. With 1200 entries the pages start at 0, 500 and
            // 1000, and the reported percents are 0, 41 and 83.
            for (; totalRecords > 0 && curPosition < totalRecords; curPosition += 500)
            {
                progressMessenger.AddProgressMessageText($"Updating asset types for catalog entries: {curPosition} of {totalRecords}", false, totalRecords > 0 ? curPosition * 100 / totalRecords : 0);

                catalogOptions.RecordsToRetrieve = 500;
                catalogOptions.StartingRecord = curPosition;
                CatalogEntryDto entryDto = CatalogContext.Current.FindItemsDto(catalogParameters, catalogOptions, ref totalRecords, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.Assets));
                foreach (CatalogEntryDto.CatalogItemAssetRow catalogItemAssetRow in entryDto.CatalogItemAsset)
                {
                    // Only asset rows whose key is in the map are checked, and a row's type is
                    // replaced only when IsAssetTypeValid rejects it for the mapped MIME type;
                    // types that are already valid stay as they are.
                    if (assetMapping.ContainsKey(catalogItemAssetRow.AssetKey))
                    {
                        string mimeType = assetMapping[catalogItemAssetRow.AssetKey];
                        if (!EntryAssetsHelper.IsAssetTypeValid(catalogItemAssetRow.AssetType, mimeType))
                        {
                            catalogItemAssetRow.AssetType = EntryAssetsHelper.GetAssetType(mimeType);
                        }
                    }
                }
                // Only the page's CatalogItemAsset table is written back, inside a transaction
                // that completes only if the save returns without throwing.
                using (TransactionScope transaction = new TransactionScope())
                {
                    Storage.DataHelper.SaveDataSetSimple(CatalogDataHelper.CreateDataCommand(), entryDto, "CatalogItemAsset");
                    transaction.Complete();
                }
                // After the save, each entry on the page and the shared any-entry key are removed
                // from the catalog cache, so later reads load the changed asset types.
                foreach (CatalogEntryDto.CatalogEntryRow catalogEntryRow in entryDto.CatalogEntry)
                {
                    CatalogCache.Remove(MasterCacheKeys.GetEntryKey(catalogEntryRow.CatalogEntryId));
                }
                CatalogCache.Remove(MasterCacheKeys.AnyEntryKey);
            }

            // A negative count is shown as 0; with no records the loop never runs and the final
            // message reports 0 of 0 at 100 percent.
            if (totalRecords < 0)
            {
                totalRecords = 0;
            }

            progressMessenger.AddProgressMessageText($"Updated asset types for catalog entries: {totalRecords} of {totalRecords}", false, totalRecords > 0 ? curPosition / totalRecords * 100 : 100
			);
        }

        internal static void UpdateAssetTypeForNodes(IProgressMessenger progressMessenger, Dictionary<string, string> assetMapping)
        {
            CatalogSearchOptions catalogOptions = new CatalogSearchOptions();
            CatalogSearchParameters catalogParameters = new CatalogSearchParameters();
            int totalRecords = 0;

            catalogSystem.Service.FindNodesDto(catalogParameters, catalogOptions, ref totalRecords);

            int curPosition = 0;
            // Same paging as for entries but with 100 nodes per page; with 250 nodes the pages
            // start at 0, 100 and 200.
            for (; totalRecords > 0 && curPosition < totalRecords; curPosition += 100)
            {
                progressMessenger.AddProgressMessageText($"Updating asset types for catalog nodes: {curPosition} of {totalRecords}", false, totalRecords > 0 ? curPosition * 100 / totalRecords : 0);

                catalogOptions.RecordsToRetrieve = 100;
                catalogOptions.StartingRecord = curPosition;
                CatalogNodeDto nodeDto = CatalogContext.Current.FindNodesDto(catalogParameters, catalogOptions, ref totalRecords, new CatalogNodeResponseGroup(CatalogNodeResponseGroup.ResponseGroup.Assets));
                foreach (CatalogNodeDto.CatalogItemAssetRow catalogItemAssetRow in nodeDto.CatalogItemAsset)
                {
                    if (!assetMapping.ContainsKey(catalogItemAssetRow.AssetKey))
                    {
                        continue;
                    }
                    string mimeType = assetMapping[catalogItemAssetRow.AssetKey];
                    if (!EntryAssetsHelper.IsAssetTypeValid(catalogItemAssetRow.AssetType, mimeType))
                    {
                        catalogItemAssetRow.AssetType = EntryAssetsHelper.GetAssetType(mimeType);
                    }
                }

                using (TransactionScope transaction = new TransactionScope())
                {
                    Storage.DataHelper.SaveDataSetSimple(CatalogDataHelper.CreateDataCommand(), nodeDto, "CatalogItemAsset");
                    transaction.Complete();
                }
                foreach (CatalogNodeDto.CatalogNodeRow catalogNodeRow in nodeDto.CatalogNode)
                {
                    CatalogCache.Remove(MasterCacheKeys.GetNodeKey(catalogNodeRow.CatalogNodeId));
                }
                CatalogCache.Remove(MasterCacheKeys.AnyNodeKey);
            }

            if (totalRecords < 0)
            {
                totalRecords = 0;
            }

            progressMessenger.AddProgressMessageText($"Updated asset types for catalog nodes: {totalRecords} of {totalRecords}", false, totalRecords > 0 ? curPosition / totalRecords * 100 : 100);            
        }

        public static void AssociateAssetsWithCatalogNode()
        {
            var progressMessenger = new ConsoleProgressMessenger();
            AssociateAssetsWithCatalogNode(progressMessenger);
        }

        public static void AssociateAssetsWithCatalogNode(IProgressMessenger progressMessenger)
        {
            progressMessenger.AddProgressMessageText($"Updating Catalog Node Asset... {catalogMapping.Count}", false, 0);
            // One node is loaded and saved per code, in dictionary order; ElementAt walks the
            // dictionary again from its start to reach index i.
            for (int i = 0; i < catalogMapping.Count; i++)
            {
                KeyValuePair<string, List<AssetMapping>> catalogmap = catalogMapping.ElementAt(i);
                // The mapping key is used as the node code, and Copy gives a separate DataSet to
                // modify and save, leaving the instance returned by GetCatalogNodeDto unchanged.
                CatalogNodeDto nodedto = (CatalogNodeDto)CatalogContext.Current.GetCatalogNodeDto(
                    catalogmap.Key, new CatalogNodeResponseGroup(CatalogNodeResponseGroup.ResponseGroup.Assets)).Copy();
                EntryAssetsHelper.AssociateAssetsWithCatalogNode(nodedto, catalogmap.Value);

                catalogSystem.Service.SaveCatalogNode(nodedto);
            }
        }


        private class ConsoleProgressMessenger : IProgressMessenger
        {
            /// <summary>
            /// Writes only the message text; the error flag and the percent are ignored.
            /// </summary>
            public void AddProgressMessageText(string message, bool error, int percent)
            {
                Console.WriteLine(message);
            }
        }

    }

}
