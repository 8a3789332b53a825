/*
 * Exports the links between catalog nodes or entries and global media assets as XML, and imports
 * them back. Export pages through all nodes, then all entries. It turns each asset row whose key
 * loads as media into a CatalogItemAsset holding the file name, folder path and MIME type, then
 * serializes the collection. Import deserializes that collection and handles entry assets before
 * node assets, 200 at a time. It resolves each folder path and file name back to a media GUID,
 * then adds or updates rows on copied node or entry DTOs and saves each chunk. Progress and
 * warnings go through AddMessage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using EPiServer;
using EPiServer.Core;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using Mediachase.Commerce.BackgroundTasks;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Internal;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Search;

namespace Mediachase.Commerce.Assets.ImportExport
{
    /// <summary>
    /// Registered as transient, so each resolved instance carries its own AddMessage delegate and
    /// root folder.
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Transient)]
    public class CatalogItemAssetImportExport
    {
        private readonly ICatalogSystem _catalogSystem;
        private readonly IContentLoader _contentLoader;
        /// <summary>
        /// Maps entry codes from the imported XML to catalog entry ids, one call per chunk of 200.
        /// </summary>
        private readonly EntryIdentityResolver _entryIdentityResolver;
        /// <summary>
        /// Maps node codes from the imported XML to catalog node ids, one call per chunk of 200.
        /// </summary>
        private readonly NodeIdentityResolver _nodeIdentityResolver;
        /// <summary>
        /// On export it records the MIME type from the file name. On import it infers the asset
        /// type when the XML gives neither AssetType nor MimeType.
        /// </summary>
        private readonly IMimeTypeResolver _mimeTypeResolver;

        /// <summary>
        /// Used both to join folder names on export and to split them on import, so exported paths
        /// resolve back to the same folders.
        /// </summary>
        private const string _assetPathSeparator = "/";
        /// <summary>
        /// Stage name attached to every progress, warning and error message the import sends.
        /// </summary>
        private const string _assetImportTaskStageName = "CatalogItemAssetImport";

        /// <summary>
        /// Gets or sets a delegate that provides feedback to the user during the import 
        /// and export operations. The delegate should write the IProgressMessage
        /// to the end-user.
        /// </summary>
        /// <value>The message.</value>
        public Action<IBackgroundTaskMessage> AddMessage { get; set; }

        /// <summary>
        /// Picks one of the two content type names: the image type when the MIME string contains
        /// "image/" anywhere, otherwise the generic media type. For example "image/png" gives the
        /// image type and "application/pdf" gives the media type.
        /// </summary>
        private string GetAssetType(string mimeType)
        {
            if (!mimeType.Contains("image/"))
            {
                return MediaContentType;
            }
            return ImageContentType;
        }

        /// <summary>
        /// Read once when the instance is created. Both export path building and import folder
        /// lookup are relative to this folder.
        /// </summary>
        private readonly ContentReference _assetsRootFolder = SiteDefinition.Current.GlobalAssetsRoot;
        /// <summary>
        /// Limits node DTO loading to the asset data, both when paging nodes on export and when
        /// loading nodes to update on import.
        /// </summary>
        private readonly CatalogNodeResponseGroup _nodeResponseGroup = new CatalogNodeResponseGroup(CatalogNodeResponseGroup.ResponseGroup.Assets);
        /// <summary>
        /// Limits entry DTO loading to the asset data, both when paging entries on export and when
        /// loading entries to update on import.
        /// </summary>
        private readonly CatalogEntryResponseGroup _entryResponseGroup = new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.Assets);

        public CatalogItemAssetImportExport(ICatalogSystem catalogSystem, IContentLoader contentLoader, NodeIdentityResolver nodeIdentityResolver,
                                            EntryIdentityResolver entryIdentityResolver, IMimeTypeResolver mimeTypeResolver)
        {
            _catalogSystem = catalogSystem;
            _contentLoader = contentLoader;
            _nodeIdentityResolver = nodeIdentityResolver;
            _entryIdentityResolver = entryIdentityResolver;
            _mimeTypeResolver = mimeTypeResolver;
            // by default we should not do anything with the message
            AddMessage = delegate { return; };
        }

        /// <summary>
        /// Gets the media data by asset path. if the asset path is null or empty, finds in the
        /// global assets root folder.
        /// </summary>
        /// <param name="assetPath"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private MediaData GetMediaDataByAssetPath(string assetPath, string name)
        {
            // An empty path means the file sits directly in the global assets root, which is what
            // BuildAssetPath exports for such files.
            if (string.IsNullOrEmpty(assetPath))
            {
                return GetLatestMedia(_assetsRootFolder, name);
            }

            ContentFolder workingFolder = null;
            // Empty segments are dropped, so "Products//Shoes/" walks Products then Shoes, and
            // leading or trailing separators do nothing.
            var folders = assetPath.Split(new[] { _assetPathSeparator }, StringSplitOptions.RemoveEmptyEntries);

            // Walks down one folder level per segment. At each level it takes the first child
            // folder whose name matches, ignoring case.
            foreach (var folder in folders)
            {
                var segment = folder;
                // get the subfolder somewhere in the children of the current working folder
                var subFolder = workingFolder == null
                                    ? _contentLoader.GetChildren<ContentFolder>(_assetsRootFolder)
                                                    .FirstOrDefault(x => x.Name.Equals(segment, StringComparison.InvariantCultureIgnoreCase))
                                    : _contentLoader.GetChildren<ContentFolder>(workingFolder.ContentLink)
                                                    .FirstOrDefault(x => x.Name.Equals(segment, StringComparison.InvariantCultureIgnoreCase));

                // if null, we didn't actually have a sub-folder of this foldername, so return null
                if (subFolder == null)
                {
                    return null;
                }

                workingFolder = subFolder;
            }

            // Reached only when the path is non-empty but has no segments, such as "/" or "//".
            // The root is then not searched and null is returned.
            if (workingFolder == null)
            {
                return null;
            }

            return GetLatestMedia(workingFolder.ContentLink, name);
        }

        private MediaData GetLatestMedia(ContentReference folder, string name)
        {
            //get a file with a matching name - if there is more than one match, get the most recently created
            return _contentLoader.GetChildren<MediaData>(folder)
                                 .Where(x => x.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                                 .OrderByDescending(x => x.Created)
                                 .FirstOrDefault();
        }

        /// <summary>
        /// Builds the folder path of a media item relative to the global assets root. For a file in
        /// Root/Products/Shoes it returns "Products/Shoes", and for a file directly in the root it
        /// returns an empty string.
        /// </summary>
        private string BuildAssetPath(MediaData imageAsset)
        {
            var assetPath = new List<string>();
            // The as-cast yields null when the parent is not a ContentFolder. That ends the walk,
            // keeping only the folder names gathered so far.
            var parentFolder = _contentLoader.Get<IContent>(imageAsset.ParentLink) as ContentFolder;

            while (parentFolder != null && !parentFolder.ContentLink.Equals(_assetsRootFolder))
            {
                // Inserting at the front turns the bottom-up walk into a top-down path.
                assetPath.Insert(0, parentFolder.Name);
                parentFolder = _contentLoader.Get<IContent>(parentFolder.ParentLink) as ContentFolder;
            }

            if (assetPath.Count > 0)
            {
                return string.Join(_assetPathSeparator, assetPath);
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns null when the row's AssetKey is not a GUID or no media with that GUID can be
        /// loaded. GetEntryAssets drops those rows from the export.
        /// </summary>
        private CatalogItemAsset CreateEntryCatalogItemAsset(CatalogEntryDto.CatalogItemAssetRow assetRow)
        {
            var assetGuid = Guid.Empty;
            if (!Guid.TryParse(assetRow.AssetKey, out assetGuid))
            {
                return null;
            }
            MediaData media;
            if (!_contentLoader.TryGet(assetGuid, out media))
            {
                return null;
            }

            // The path and MIME type come from the media item's current location and file name,
            // while AssetType is copied from the stored row unchanged.
            var assetPath = BuildAssetPath(media);
            var mimeType = _mimeTypeResolver.GetMimeMapping(media.Name);

            return new CatalogItemAsset()
                {
                    AssetName = media.Name,
                    AssetPath = assetPath,
                    AssetType = assetRow.AssetType,
                    CatalogItemCode = assetRow.CatalogEntryRow.Code,
                    CatalogItemType = CatalogItemTypeEnum.Entry,
                    GroupName = assetRow.GroupName,
                    MimeType = mimeType,
                    SortOrder = assetRow.SortOrder
                };
        }
        /// <summary>
        /// Same as CreateEntryCatalogItemAsset, but it reads the code from the node row and marks
        /// the item as a node.
        /// </summary>
        private CatalogItemAsset CreateNodeCatalogItemAsset(CatalogNodeDto.CatalogItemAssetRow assetRow)
        {
            var assetGuid = Guid.Empty;
            if (!Guid.TryParse(assetRow.AssetKey, out assetGuid))
            {
                return null;
            }
            MediaData media;
            if (!_contentLoader.TryGet(assetGuid, out media))
            {
                return null;
            }

            var assetPath = BuildAssetPath(media);
            var mimeType = _mimeTypeResolver.GetMimeMapping(media.Name);

            return new CatalogItemAsset()
                {
                    AssetName = media.Name,
                    AssetPath = assetPath,
                    AssetType = assetRow.AssetType,
                    CatalogItemCode = assetRow.CatalogNodeRow.Code,
                    CatalogItemType = CatalogItemTypeEnum.Node,
                    GroupName = assetRow.GroupName,
                    MimeType = mimeType,
                    SortOrder = assetRow.SortOrder
                };
        }

        /// <summary>
        /// Exports the catalog item assets data to the specified xml file.
        /// </summary>
        /// <param name="outputPath">The output path.</param>
        public void ExportXml(string outputPath)
        {
            // The collection holds node assets first, then entry assets. The import reorders them
            // anyway, handling entries before nodes.
            var itemAssetCollection = PrepareCatalogItemAssetCollection();
            var serializer = PrepareXmlSerializer();

            // StreamWriter creates the file or overwrites an existing one at this path.
            using (StreamWriter fileStream = new StreamWriter(outputPath))
            {
                serializer.Serialize(fileStream, itemAssetCollection);
            }
        }

        /// <summary>
        /// Prepares the XML serializer.
        /// </summary>
        /// <returns></returns>
        private XmlSerializer PrepareXmlSerializer()
        {
            return new XmlSerializer(typeof(CatalogItemAssetCollection));
        }

        /// <summary>
        /// Exports the catalog item assets data to an XmlWriter.
        /// </summary>
        /// <param name="exportWriter">The export writer.</param>
        public void ExportXml(XmlWriter exportWriter)
        {
            var itemAssetCollection = PrepareCatalogItemAssetCollection();
            var serializer = PrepareXmlSerializer();

            // Serializes into an in-memory string first, then writes it raw into the caller's
            // writer. The fragment can then sit inside a larger document the caller is building.
            using (var stringWriter = new StringWriter())
            {
                // No XML declaration, since the output is embedded as a fragment rather than
                // written as a standalone file.
                var serializeWriterSettings = new XmlWriterSettings() { OmitXmlDeclaration = true };
                using (XmlWriter serializeWriter = XmlWriter.Create(stringWriter, serializeWriterSettings))
                {
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    // An empty prefix-to-namespace mapping stops the serializer from adding its
                    // default xsi and xsd namespace attributes to the root.
                    ns.Add("", "");
                    serializer.Serialize(serializeWriter, itemAssetCollection, ns);
                    var serializedItemAssets = stringWriter.ToString();
                    // WriteRaw does not escape or check the text, so the caller's writer must be
                    // at a position where element content is allowed.
                    exportWriter.WriteRaw(serializedItemAssets);
                }
            }
        }

        private CatalogItemAssetCollection PrepareCatalogItemAssetCollection()
        {
            var catalogItemAssets = new List<CatalogItemAsset>();

            catalogItemAssets.AddRange(GetNodeAssets());
            catalogItemAssets.AddRange(GetEntryAssets());

            // TotalCount always equals the array length here. The import relies on it for its
            // empty check and as the progress total.
            return new CatalogItemAssetCollection()
            {
                CatalogItemAssets = catalogItemAssets.ToArray(),
                TotalCount = catalogItemAssets.Count
            };
        }

        /// <summary>
        /// Gets all entry assets from the catalog system.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<CatalogItemAsset> GetEntryAssets()
        {
            // Collects every entry asset whose key still resolves to media, paging through all
            // entries.
            var catalogItemAssets = new List<CatalogItemAsset>();

            var catalogSearchOptions = new CatalogSearchOptions();
            var catalogSearchParams = new CatalogSearchParameters();
            var totalEntryCount = 0;
            // Called with default options only to learn the total entry count. Its returned DTO is
            // not used.
            _catalogSystem.FindItemsDto(catalogSearchParams, catalogSearchOptions, ref totalEntryCount);

            // Pages of 500. With 1234 entries the pages start at 0, 500 and 1000, and with zero
            // entries the loop does not run. The count is passed by ref on each page call, so the
            // bound is refreshed each time round.
            for (int entryIndex = 0; totalEntryCount > 0 && entryIndex < totalEntryCount; entryIndex += 500)
            {
                catalogSearchOptions.RecordsToRetrieve = 500;
                catalogSearchOptions.StartingRecord = entryIndex;

                // Uses the asset response group so the DTO's CatalogItemAsset table is filled for
                // the entries in this page.
                var catalogEntries = CatalogContext.Current.FindItemsDto(catalogSearchParams, catalogSearchOptions, ref totalEntryCount, _entryResponseGroup);

                foreach (CatalogEntryDto.CatalogItemAssetRow assetRow in catalogEntries.CatalogItemAsset)
                {
                    var catalogItemAsset = CreateEntryCatalogItemAsset(assetRow);
                    if (catalogItemAsset != null)
                    {
                        catalogItemAssets.Add(catalogItemAsset);
                    }
                }
            }
            return catalogItemAssets;
        }

        /// <summary>
        /// Gets all node assets from the catalog system.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<CatalogItemAsset> GetNodeAssets()
        {
            // Same paging scheme as GetEntryAssets, but in pages of 100. For 250 nodes the pages
            // start at 0, 100 and 200.
            var catalogItemAssets = new List<CatalogItemAsset>();

            var catalogSearchOptions = new CatalogSearchOptions();
            var catalogSearchParams = new CatalogSearchParameters();
            var totalNodeCount = 0;
            // Called only to fill totalNodeCount. Its returned DTO is not used.
            _catalogSystem.FindNodesDto(catalogSearchParams, catalogSearchOptions, ref totalNodeCount);
            for (int nodeIndex = 0; totalNodeCount > 0 && nodeIndex < totalNodeCount; nodeIndex += 100)
            {
                catalogSearchOptions.RecordsToRetrieve = 100;
                catalogSearchOptions.StartingRecord = nodeIndex;
                var catalogNodes = CatalogContext.Current.FindNodesDto(catalogSearchParams, catalogSearchOptions, ref totalNodeCount, _nodeResponseGroup);

                foreach (CatalogNodeDto.CatalogItemAssetRow assetRow in catalogNodes.CatalogItemAsset)
                {
                    var catalogItemAsset = CreateNodeCatalogItemAsset(assetRow);
                    if (catalogItemAsset != null)
                    {
                        catalogItemAssets.Add(catalogItemAsset);
                    }
                }
            }
            return catalogItemAssets;
        }

        /// <summary>
        /// Imports the data from the xml file onto the catalog.
        /// </summary>
        /// <param name="sourceXmlFile">The source XML file.</param>
        /// <param name="overwriteOptions">The overwrite options.</param>
        /// <returns></returns>
        public bool ImportXml(string sourceXmlFile, OverwriteOptionsEnum overwriteOptions)
        {
            bool success = false;

            // Disposing the StreamReader at the end of this block closes the file once the whole
            // import has run.
            using (TextReader reader = new StreamReader(sourceXmlFile))
            {
                var xmlReader = System.Xml.XmlReader.Create(reader);
                success = ImportXml(xmlReader, overwriteOptions);
            }
            return success;
        }

        /// <summary>
        /// Imports the data from the XmlReader onto the catalog.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="overwriteOptions">The overwrite options.</param>
        /// <returns></returns>
        public bool ImportXml(XmlReader reader, OverwriteOptionsEnum overwriteOptions)
        {
            // If breaking change are ever needed, add a version number in the root element and use XmlAttributeOverrides with the below XmlRoot.
            var xmlRoot = new XmlRootAttribute
            {
                ElementName = typeof(CatalogItemAssetCollection).Name,
                IsNullable = true
            };

            // The root element name is fixed to the collection type's name, so the XML must use
            // that root element.
            XmlSerializer serializer = new XmlSerializer(typeof(CatalogItemAssetCollection), xmlRoot);
            // Deserialization errors are not caught here. Malformed XML throws to the caller
            // instead of making the method return false.
            CatalogItemAssetCollection itemAssetCollection = (CatalogItemAssetCollection)serializer.Deserialize(reader);
            return ProcessCatalogItemAssets(itemAssetCollection, overwriteOptions);
        }

        /// <summary>
        /// Processes the import of all of the content in the <see cref="itemAssets"/> parameter.
        /// </summary>
        /// <param name="itemAssets">The assets to import</param>
        /// <param name="overwriteOptions">The overwrite options.</param>
        /// <returns></returns>
        private bool ProcessCatalogItemAssets(CatalogItemAssetCollection itemAssets, OverwriteOptionsEnum overwriteOptions)
        {
            // Counts assets whose media file was found. It is passed by ref through both save
            // methods and feeds every progress message.
            var processed = 0;
            // The check uses the serialized TotalCount, not the array length, so the XML's count
            // decides whether anything is imported.
            if (itemAssets.TotalCount == 0)
            {
                AddMessage(new TaskInfoMessage("There are no catalog item assets to link.", _assetImportTaskStageName, 1, 1, 1, 1));
                return true;
            }

            // Any exception from code resolution or saving ends the import with an error message
            // and false. Chunks saved before the failure stay saved, because each chunk is saved
            // on its own.
            try
            {
                // Entry assets are imported before node assets. Items of any other type are never
                // handled, so processed can stay below TotalCount.
                var groupedItemAssets = itemAssets.CatalogItemAssets.Where(c => c.CatalogItemType == CatalogItemTypeEnum.Entry).ToList();
                //process 200 item at a time to reduce the memory foot print
                for (int index = 0; index < groupedItemAssets.Count;)
                {
                    // Chunks of 200 keep each DTO load and save small. With 450 entry assets,
                    // index moves 0, 200, 400, 450, giving chunks of 200, 200 and 50.
                    var chunk = groupedItemAssets.Skip(index).Take(200);
                    // Codes with no matching entry are simply absent from the dictionary. Their
                    // assets are then skipped inside SaveCatalogEntryAssets.
                    var idsByCodes = _entryIdentityResolver.GetIdsByCodes(chunk.Select(c => c.CatalogItemCode));
                    SaveCatalogEntryAssets(idsByCodes, chunk, overwriteOptions, ref processed, itemAssets.TotalCount);
                    AddMessage(new TaskProgressMessage(string.Format("Imported catalog item assets: {0} of {1}.", processed, itemAssets.TotalCount), _assetImportTaskStageName, 0, 1, processed, itemAssets.TotalCount));
                    index += chunk.Count();
                }

                //process the nodes
                var groupedNodeAssets = itemAssets.CatalogItemAssets.Where(c => c.CatalogItemType == CatalogItemTypeEnum.Node).ToList();
                for (int index = 0; index < groupedNodeAssets.Count;)
                {
                    var chunk = groupedNodeAssets.Skip(index).Take(200);
                    var idsByCodes = _nodeIdentityResolver.GetIdsByCodes(chunk.Select(c => c.CatalogItemCode));
                    SaveCatalogNodeAssets(idsByCodes, chunk, overwriteOptions, ref processed, itemAssets.TotalCount);
                    AddMessage(new TaskProgressMessage(string.Format("Imported catalog item assets: {0} of {1}.", processed, itemAssets.TotalCount), _assetImportTaskStageName, 0, 1, processed, itemAssets.TotalCount));
                    index += chunk.Count();
                }

                // Equal only when every asset's media was found. Assets whose code did not
                // resolve, or that were skipped under the None flag, still count as processed.
                if (processed == itemAssets.TotalCount)
                {
                    AddMessage(new TaskSuccessMessage("Successfully imported all catalog item assets.", _assetImportTaskStageName, 1, itemAssets.TotalCount));
                }
                else
                {
                    AddMessage(new TaskInfoMessage(string.Format("Imported {0} out of {1} catalog item assets, please see the log for details.", processed, itemAssets.TotalCount), _assetImportTaskStageName, 1, 1, itemAssets.TotalCount, itemAssets.TotalCount));
                }

                // Partial imports still return true. False is returned only when an exception was
                // caught.
                return true;
            }
            catch (Exception ex)
            {
                AddMessage(new TaskErrorMessage(string.Format("Catalog item asset error: The following exception occurred: {0}", ex.Message), _assetImportTaskStageName, 0, 1, processed, itemAssets.TotalCount, ex));
                return false;
            }
        }

        /// <summary>
        /// Joins path and file name for messages only; the actual lookup uses AssetPath and
        /// AssetName separately. For example "Products/Shoes" and "a.jpg" give
        /// "Products/Shoes/a.jpg". "Products/" gives "Products/a.jpg", and an empty path gives
        /// "a.jpg".
        /// </summary>
        private string GetAssetFullPath(CatalogItemAsset catalogItemAsset)
        {
            var assetFullPath = string.Empty;

            if (string.IsNullOrEmpty(catalogItemAsset.AssetPath))
            {
                assetFullPath = catalogItemAsset.AssetName;
            }
            else
            {
                if (catalogItemAsset.AssetPath.EndsWith(_assetPathSeparator))
                {
                    assetFullPath = catalogItemAsset.AssetPath + catalogItemAsset.AssetName;
                }
                else
                {
                    assetFullPath = string.Join(_assetPathSeparator, new[] { catalogItemAsset.AssetPath, catalogItemAsset.AssetName });
                }
            }

            return assetFullPath;
        }

        /// <summary>
        /// Saves the nodes.
        /// </summary>
        /// <param name="idsByCodes">The ids by code.</param>
        /// <param name="catalogItemAssets">The data.</param>
        /// <param name="overwriteOptions">The overwrite options.</param>
        private void SaveCatalogNodeAssets(IDictionary<string, int> idsByCodes, IEnumerable<CatalogItemAsset> catalogItemAssets, OverwriteOptionsEnum overwriteOptions,
                                           ref int processedCount, int assetCount)
        {
            // Loads all nodes for the chunk's resolved ids, with their asset rows. It works on a
            // copy of the returned DataSet, edits or adds one row per asset, and saves the whole
            // DTO once at the end.
            bool isNewAsset = false;
            var catalogNodeDto = (CatalogNodeDto)_catalogSystem.GetCatalogNodesDto(idsByCodes.Values.ToArray(), _nodeResponseGroup).Copy();
            foreach (var catalogItemAsset in catalogItemAssets)
            {
                // Lowercased and used only in warning texts.
                var assetFullPath = GetAssetFullPath(catalogItemAsset).ToLowerInvariant();

                string assetKey;
                if (!TryGetAssetKey(catalogItemAsset, assetFullPath, processedCount, assetCount, out assetKey))
                {
                    continue;
                }

                // Counted once the media is found, before checking whether the node code resolved.
                // An asset whose node is missing is therefore counted yet not saved.
                processedCount++;

                int nodeId;
                if (!idsByCodes.TryGetValue(catalogItemAsset.CatalogItemCode, out nodeId))
                {
                    continue;
                }

                // An existing link is matched on the exact key string and node id. Keys produced
                // by TryGetAssetKey are lowercase GUID strings. Because new rows are added to the
                // table below, a second identical asset in the same chunk finds and reuses the row
                // the first one created.
                var assetRow = catalogNodeDto.CatalogItemAsset.FirstOrDefault(x => x.AssetKey == assetKey && x.CatalogNodeId == nodeId);
                isNewAsset = assetRow == null;
                if (assetRow == null)
                {
                    assetRow = catalogNodeDto.CatalogItemAsset.NewCatalogItemAssetRow();
                    isNewAsset = true;
                }
                // With the None flag an existing link is left as it is, with a warning, while
                // links that do not exist yet are still added.
                if (overwriteOptions.HasFlag(OverwriteOptionsEnum.None) && !isNewAsset)
                {
                    AddMessage(new TaskWarningMessage(
                        string.Format("Catalog item asset '{0}'already exists; skipping since OverwriteOptionsEnum has the None flag.", assetFullPath),
                        _assetImportTaskStageName, 0, 1, processedCount, assetCount, null));
                    continue;
                }

                assetRow.CatalogNodeId = nodeId;
                // The type comes from the XML's AssetType, then its MIME type, then the MIME type
                // inferred from the file name.
                var assetType = GetAssetType(catalogItemAsset);
                if (isNewAsset || assetRow.AssetType != assetType)
                {
                    assetRow.AssetType = assetType;
                }
                // On a typed DataSet, IsGroupNameNull is checked before the GroupName getter is
                // read, since that getter throws on a null value.
                if (isNewAsset || assetRow.IsGroupNameNull() || assetRow.GroupName != catalogItemAsset.GroupName)
                {
                    assetRow.GroupName = catalogItemAsset.GroupName;
                }
                if (isNewAsset || assetRow.SortOrder != catalogItemAsset.SortOrder)
                {
                    assetRow.SortOrder = catalogItemAsset.SortOrder;
                }
                if (isNewAsset || assetRow.AssetKey != assetKey)
                {
                    assetRow.AssetKey = assetKey;
                }

                // Rows from NewCatalogItemAssetRow stay detached until added. Existing rows are
                // already in the table and must not be added again.
                if (assetRow.RowState == System.Data.DataRowState.Detached)
                {
                    catalogNodeDto.CatalogItemAsset.AddCatalogItemAssetRow(assetRow);
                }
            }

            // One save per chunk covers every row changed or added for the nodes in this chunk.
            _catalogSystem.SaveCatalogNode(catalogNodeDto);
        }

        /// <summary>
        /// Saves the entries.
        /// </summary>
        /// <param name="idsByCodes">The ids by code.</param>
        /// <param name="catalogItemAssets">The data.</param>
        /// <param name="overwriteOptions">The overwrite options.</param>
        private void SaveCatalogEntryAssets(IDictionary<string, int> idsByCodes, IEnumerable<CatalogItemAsset> catalogItemAssets, OverwriteOptionsEnum overwriteOptions,
                                            ref int processedCount, int assetCount)
        {
            bool isNewAsset = false;
            // Mirrors SaveCatalogNodeAssets step by step for entries. It loads the chunk's entries
            // with their asset rows, copies the DTO, edits or adds rows and saves once.
            var catalogEntryDto = _catalogSystem.GetCatalogEntriesDto(idsByCodes.Values.ToArray(), _entryResponseGroup).Copy();
            foreach (var catalogItemAsset in catalogItemAssets)
            {
                var assetFullPath = GetAssetFullPath(catalogItemAsset).ToLowerInvariant();

                string assetKey;
                if (!TryGetAssetKey(catalogItemAsset, assetFullPath, processedCount, assetCount, out assetKey))
                {
                    continue;
                }
                // Counted before the entry code is checked, so an asset whose entry is missing
                // still counts as processed.
                processedCount++;

                int entryId;
                if (!idsByCodes.TryGetValue(catalogItemAsset.CatalogItemCode, out entryId))
                {
                    continue;
                }

                // Matches on the lowercase GUID key and entry id. Rows added earlier in this loop
                // are found too, so duplicates within a chunk update one row.
                var assetRow = catalogEntryDto.CatalogItemAsset.FirstOrDefault(x => x.AssetKey == assetKey && x.CatalogEntryId == entryId);
                isNewAsset = assetRow == null;
                if (assetRow == null)
                {
                    assetRow = catalogEntryDto.CatalogItemAsset.NewCatalogItemAssetRow();
                    isNewAsset = true;
                }
                if (overwriteOptions.HasFlag(OverwriteOptionsEnum.None) && !isNewAsset)
                {
                    AddMessage(new TaskWarningMessage(
                        "Catalog item asset '" + assetFullPath + "' already exists; skipping since OverwriteOptionsEnum has the None flag.",
                        _assetImportTaskStageName, 0, 1, processedCount, assetCount, null));
                    continue;
                }

                assetRow.CatalogEntryId = entryId;
                var assetType = GetAssetType(catalogItemAsset);
                if (isNewAsset || assetRow.AssetType != assetType)
                {
                    assetRow.AssetType = assetType;
                }
                if (isNewAsset || assetRow.IsGroupNameNull() || assetRow.GroupName != catalogItemAsset.GroupName)
                {
                    assetRow.GroupName = catalogItemAsset.GroupName;
                }
                if (isNewAsset || assetRow.SortOrder != catalogItemAsset.SortOrder)
                {
                    assetRow.SortOrder = catalogItemAsset.SortOrder;
                }
                if (isNewAsset || assetRow.AssetKey != assetKey)
                {
                    assetRow.AssetKey = assetKey;
                }

                // Only newly created rows are detached and need adding to the table before the
                // save.
                if (assetRow.RowState == System.Data.DataRowState.Detached)
                {
                    catalogEntryDto.CatalogItemAsset.AddCatalogItemAssetRow(assetRow);
                }
            }

            _catalogSystem.SaveCatalogEntry(catalogEntryDto);
        }

        /// <summary>
        /// Resolves an asset's folder path and file name to the lowercase GUID string of the
        /// matching media. It reports a warning and returns false when the name is empty or no file
        /// is found.
        /// </summary>
        private bool TryGetAssetKey(CatalogItemAsset catalogItemAsset, string assetFullPath, int processedCount, int totalAssetCount, out string assetKey)
        {
            assetKey = string.Empty;

            // Without a file name no lookup is tried. The asset is not counted as processed.
            if (string.IsNullOrEmpty(catalogItemAsset.AssetName))
            {
                var message = string.Format("Catalog item asset error: Catalog item asset {0}/{1} does not contain a value for the asset file name.", catalogItemAsset.AssetPath, catalogItemAsset.AssetName);
                AddMessage(new TaskWarningMessage(message, _assetImportTaskStageName, 0, 1, processedCount, totalAssetCount, null));
                return false;
            }

            // When several files in the folder share the name, ignoring case, the most recently
            // created one is chosen.
            var mediaData = GetMediaDataByAssetPath(catalogItemAsset.AssetPath, catalogItemAsset.AssetName);
            if (mediaData != null)
            {
                assetKey = mediaData.ContentGuid.ToString().ToLowerInvariant();
                return true;
            }
            else
            {
                var message = "Catalog item asset error: Asset " + assetFullPath + " was not found.";
                AddMessage(new TaskWarningMessage(message, _assetImportTaskStageName, 0, 1, processedCount, totalAssetCount, null));
                return false;
            }
        }

        /// <summary>
        /// Gets the type of the asset. if the type is predefined, returns it. Otherwise; 
        /// tries to determine the asset type from the extension(s) provided with asset path
        /// or name.
        /// </summary>
        /// <param name="catalogItemAsset">The catalog item asset.</param>
        /// <returns></returns>
        private string GetAssetType(CatalogItemAsset catalogItemAsset)
        {
            // An explicit AssetType wins, then the MIME type. For example an empty AssetType with
            // MimeType "image/jpeg" gives the image type. With both empty, a name such as
            // "manual.pdf" is mapped through the resolver and gives the media type unless the
            // result contains "image/".
            if (!string.IsNullOrEmpty(catalogItemAsset.AssetType))
            {
                return catalogItemAsset.AssetType;
            }
            if (!string.IsNullOrEmpty(catalogItemAsset.MimeType))
            {
                return GetAssetType(catalogItemAsset.MimeType);
            }

            //else, get it from the filename
            return GetAssetType(_mimeTypeResolver.GetMimeMapping(catalogItemAsset.AssetName));
        }

        /// <summary>
        /// Lowercased full type names, computed once for the class. These strings are what import
        /// writes into AssetType when it has to infer the type.
        /// </summary>
        private static readonly string MediaContentType = typeof(IContentMedia).FullName.ToLower();
        private static readonly string ImageContentType = typeof(IContentImage).FullName.ToLower();
    }
}
