/*
 * Exports catalog entries as CSV files, sent through AWSS3Helper, for each configured market key
 * and for each catalog whose sites fit that key. The dated Export pages through change records
 * between two times. The other Export walks each catalog tree depth-first and first adds any
 * product schema fields the custom-fields handler supplies that the endpoint lacks. Both collect
 * entries into a batch, send it through SendDataToS3 once it holds MaxFileLines entries, and send
 * the remainder at the end. SendDataToS3 writes the header and one row per entry into memory, then
 * records the outcome in _exportResult, which each Export call replaces and returns.
 */
using EPiServer.Commerce.Catalog.ContentTypes;
using EPiServer.Commerce.Catalog.Linking;
using EPiServer.Commerce.ODP.Internal.Models;
using EPiServer.Core;
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using EPiServer.Web.Routing;
using Mediachase.Commerce.Catalog;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace EPiServer.Commerce.ODP.Internal
{
    public class ProductExporter : IProductExporter
    {
        private readonly IContentLoader _contentLoader;
        private readonly ODPJobOptions _options;
        private readonly ReferenceConverter _referenceConverter;
        private readonly IRelationRepository _relationRepository;
        /// <summary>
        /// Null when no instance is registered; the schema update is then skipped.
        /// </summary>
        private readonly IProductCustomFieldsHandler _customFieldsHandler;
        private readonly ILogger _logger;
        private readonly LocalizationService _localizationService;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IUrlResolver _urlResolver;
        private readonly CatalogEntryChangeForODPDatabase _catalogEntryChangeDatabase;

        /// <summary>
        /// Batches are checked only after a whole page is added, so a file can exceed this; for
        /// example, 39990 entries plus a page of 50 sends 40040 rows.
        /// </summary>
        private const int MaxFileLines = 40000;
        private readonly string _fileNameFormat = "odp_products_{0}.csv";
        /// <summary>
        /// Page size for reading change records in the dated export.
        /// </summary>
        private const int BatchSize = 50;
        /// <summary>
        /// Replaced at the start of each Export; every SendDataToS3 call adds its outcome here.
        /// </summary>
        private ExportResult _exportResult;

        public ProductExporter(IContentLoader contentLoader
            , ODPJobOptions options
            , ReferenceConverter referenceConverter
            , IRelationRepository relationRepository
            , IUrlResolver urlResolver
            , IServiceProvider serviceProvider
            , ILogger<ProductExporter> logger
            , LocalizationService localizationService
            , IHttpClientFactory httpClientFactory
            , CatalogEntryChangeForODPDatabase catalogEntryChangeDatabase)
        {
            _contentLoader = contentLoader;
            _options = options;
            _referenceConverter = referenceConverter;
            _relationRepository = relationRepository;
            serviceProvider.TryGetExistingInstance(out _customFieldsHandler);
            _logger = logger;
            _urlResolver = urlResolver;
            _localizationService = localizationService;
            _httpClientFactory = httpClientFactory;
            _catalogEntryChangeDatabase = catalogEntryChangeDatabase;
        }

        /// <summary>
        /// Exports only the entries recorded as changed between fromDate and toDate. Deleting the
        /// change records from fromDate onward comes before the reads, so the rows are gathered
        /// from those records.
        /// </summary>
        public ExportResult Export(DateTime fromDate, DateTime toDate, Action<string> uiNotifier)
        {
            // The local and the field refer to one object, so the tallies from SendDataToS3 reach
            // the returned result.
            var result = _exportResult = new ExportResult();
            var catalogs = _contentLoader.GetChildren<CatalogContent>(_referenceConverter.GetRootLink());
            foreach (var marketKey in _options.MarketKeys)
            {
                foreach (var catalog in catalogs)
                {
                    // exclude catalog that is not assigned to current site
                    if (!string.IsNullOrEmpty(marketKey.SiteId) && catalog.Sites.Any() && !catalog.Sites.Contains(marketKey.SiteId)) continue;

                    // To avoid send duplicated data, we delete the change records.
                    // We use the fromDate -1 tick because delete from parameter is executed with Greater Than condition, not Greater Than Or Equal
                    _catalogEntryChangeDatabase.DeleteCatalogEntryChanges(catalog.CatalogId, fromDate.AddTicks(-1));

                    var client = _httpClientFactory.CreateClient();
                    client.BaseAddress = new Uri(marketKey.EndpointUrl);
                    client.DefaultRequestHeaders.Add("x-api-key", marketKey.AccessKey);
                    uiNotifier?.Invoke(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/exportingproducts",
                        "Exporting products..."));

                    int start = 0;
                    var entryContents = new List<EntryContentBase>();
                    while (true)
                    {
                        // Reads change records start to start+49 (for example, start 100 reads
                        // records 100–149) and loads them as entries in the catalog's master
                        // language.
                        var rawProducts = GetChangedProducts(catalog.CatalogId, catalog.MasterLanguage, fromDate, toDate, start, BatchSize);
                        var pageProducts = rawProducts;
                        if (!_options.IncludeProducts)
                        {
                            // The type filter applies after paging, so a page can come back empty
                            // while later pages still hold variants; the loop stops only when the
                            // unfiltered page is empty.
                            pageProducts = rawProducts.Where(x => x is VariationContent || x is PackageContent);
                        }

                        entryContents.AddRange(pageProducts);
                        // Sends a file once the threshold is reached and starts a fresh batch.
                        if (entryContents.Count >= MaxFileLines)
                        {
                            SendDataToS3(entryContents, marketKey, catalog.MasterLanguage, uiNotifier);
                            entryContents.Clear();
                        }

                        // The change records are exhausted; whatever is still collected below the
                        // threshold goes out as the last file.
                        if (!rawProducts.Any())
                        {
                            if (entryContents.Any())
                            {
                                SendDataToS3(entryContents, marketKey, catalog.MasterLanguage, uiNotifier);
                            }

                            break;
                        }

                        start += BatchSize;
                    }

                    uiNotifier?.Invoke(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/doneexportingproducts",
                        "Done exporting products..."));
                }
            }

            return result;
        }

        /// <summary>
        /// Exports every product-type entry in each catalog, whether changed or not, walking node
        /// by node.
        /// </summary>
        public ExportResult Export(Action<string> uiNotifier)
        {
            _exportResult = new ExportResult();
            var catalogs = _contentLoader.GetChildren<CatalogContent>(_referenceConverter.GetRootLink());
            foreach (var marketKey in _options.MarketKeys)
            {
                var client = _httpClientFactory.CreateClient();
                client.BaseAddress = new Uri(marketKey.EndpointUrl);
                client.DefaultRequestHeaders.Add("x-api-key", marketKey.AccessKey);
                // The client built for this market key is used only for the schema check; any
                // errors it reports count toward the result.
                if (_customFieldsHandler != null)
                {
                    UpdateSchema(client, uiNotifier, out var errorCount);
                    _exportResult.Refresh(errorCount);
                }

                // A catalog that lists no sites is kept for every market key, and a key with an
                // empty SiteId keeps every catalog.
                foreach (var catalog in catalogs)
                {
                    // exclude catalog that is not assigned to current site
                    if (!string.IsNullOrEmpty(marketKey.SiteId) && catalog.Sites.Any() && !catalog.Sites.Contains(marketKey.SiteId)) continue;

                    // A single list is shared through the whole recursion, so entries from several
                    // nodes fill one file.
                    var batch = new List<EntryContentBase>();

                    ExportDescendants<EntryContentBase>(catalog.ContentLink,
                        marketKey,
                        catalog.MasterLanguage,
                        uiNotifier,
                        ref batch);

                    if (batch.Any())
                    {
                        // Send the remaining entries
                        SendDataToS3(batch, marketKey, catalog.MasterLanguage, uiNotifier);
                    }

                    uiNotifier?.Invoke(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/doneexportingproducts",
                        "Done exporting products as CSV."));
                }
            }

            return _exportResult;
        }

        /// <summary>
        /// Builds the whole CSV in a MemoryStream and uploads it under a name stamped with UTC time
        /// to the millisecond. A failed upload adds one error for the whole file. A successful one
        /// adds the number of entries sent. The count is taken here, before the caller clears the
        /// list.
        /// </summary>
        protected virtual void SendDataToS3(IEnumerable<EntryContentBase> entryContents, MarketKey marketKey, CultureInfo cultureInfo, Action<string> uiNotifier)
        {
            var fileName = string.Format(_fileNameFormat, DateTime.UtcNow.ToString("yyyyMMddHHmmssfff"));
            using var ms = new MemoryStream();
            using var streamWriter = new StreamWriter(ms, Encoding.UTF8);

            streamWriter.WriteLine(GetProductCSVHeader());
            WriteProductToStream(streamWriter, entryContents, cultureInfo);

            // Pushes the writer's buffered text into the MemoryStream; without this the uploaded
            // data could lack its last rows.
            streamWriter.Flush();
            uiNotifier?.Invoke(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/sendingfile",
                        "Sending file..."));
            var result = AWSS3Helper.SendFile(ms, fileName, marketKey, uiNotifier, _localizationService, _logger, default);
            if (!result)
            {
                uiNotifier?.Invoke(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/sendfilefailed", "Send file failed."));

                _exportResult.Refresh(1);
            }
            else
            {
                _exportResult.Refresh(0, entryContents.Count());
                uiNotifier?.Invoke(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/sendfilesuccess", "Send file successfully."));
            }
        }

        /// <summary>
        /// Recursively export the descendant entries in the passed-in node by the catalog
        /// </summary>
        private void ExportDescendants<T>(ContentReference parentLink,
            MarketKey marketKey,
            CultureInfo cultureInfo,
            Action<string> uiNotifier,
            ref List<EntryContentBase> batch)
            where T : EntryContentBase
        {
            // Depth-first: every child node's subtree is exported before this node's own entries.
            foreach (var node in _contentLoader.GetChildren<NodeContent>(parentLink))
            {
                ExportDescendants<T>(node.ContentLink,
                    marketKey,
                    cultureInfo,
                    uiNotifier,
                    ref batch);
            }

            ExportChildren<T>(parentLink, marketKey, cultureInfo, uiNotifier, ref batch);
            if (batch.Count >= MaxFileLines)
            {
                SendDataToS3(batch, marketKey, cultureInfo, uiNotifier);
                batch.Clear();
            }
        }

        /// <summary>
        /// Batch the children entries of the node for export
        /// </summary>
        private void ExportChildren<T>(ContentReference parentLink, MarketKey marketKey, CultureInfo cultureInfo, Action<string> uiNotifier, ref List<EntryContentBase> batch)
            where T : EntryContentBase
        {
            var entryCount = 0;
            // Keeps entries whose primary parent is this node, so an entry linked under several
            // nodes is exported once. It also drops an entry whose MarketFilter contains every
            // market id of the key, compared without case. With MarketIds {US, SE}, a filter {us}
            // gives 1 ≠ 2 and the entry is kept; a filter {US, SE} gives 2 = 2 and it is dropped.
            // An empty MarketIds gives 0 = 0, which drops every entry.
            var entries = _contentLoader.GetChildren<T>(parentLink, cultureInfo).Where(x =>
            {
                var conditions = x.MarketFilter.Where(m =>
                    marketKey.MarketIds.Contains(m, StringComparer.InvariantCultureIgnoreCase));
                return parentLink.CompareToIgnoreWorkID(x.ParentLink) &&
                       conditions.Count() != marketKey.MarketIds.Distinct().Count();
            });

            // Products themselves are included only when the option is set; variants and packages
            // are always included.
            if (_options.IncludeProducts)
            {
                entries = entries.Where(x => x is ProductContent || x is VariationContent || x is PackageContent);
            }
            else
            {
                entries = entries.Where(x => x is VariationContent || x is PackageContent);
            }

            while (true)
            {
                // The query is lazy, so each pass re-runs the filters and skips entryCount
                // entries. A ProductBatchSize of 0 takes nothing and ends the loop on the first
                // pass.
                var entryPart = entries.Skip(entryCount).Take(_options.ProductBatchSize);
                batch.AddRange(entryPart);

                if (batch.Count >= MaxFileLines)
                {
                    SendDataToS3(batch, marketKey, cultureInfo, uiNotifier);
                    batch.Clear();
                }

                // The loop ends on the first empty slice; it is evaluated again here,
                // independently of the batch that was cleared above.
                if (!entryPart.Any())
                {
                    break;
                }

                // The fallback text is already filled in, so Format changes only a localized
                // string that has a placeholder. For entryCount 0 and a batch size of 100, the
                // argument reads "1 - 100 EntryContentBase".
                uiNotifier?.Invoke(string.Format(
                    _localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/exportingproducts",
                        $"Exporting {entryCount + 1} - {entryCount + _options.ProductBatchSize} product records as CSV..."),
                    (entryCount + 1) + " - " + (entryCount + _options.ProductBatchSize) + " " + typeof(T).Name
                ));

                entryCount += _options.ProductBatchSize;
            }
        }

        /// <summary>
        /// Reads the existing "products" fields, then creates each handler field whose name is
        /// absent. The name match is exact and case-sensitive. Read and create errors are summed
        /// into errorCount, and a null list from either side counts as empty.
        /// </summary>
        private void UpdateSchema(HttpClient httpClient, Action<string> uiNotifier, out int errorCount)
        {
            errorCount = 0;
            uiNotifier?.Invoke(string.Format(
                _localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/updateschema",
                "Updating schema for object products in ODP if necessary..."),
                "products"));

            if (_customFieldsHandler != null)
            {
                var getFields = httpClient.GetFields(uiNotifier, _logger, "products", out var readErrorCount) ?? new List<SchemaObjectField>();
                errorCount += readErrorCount;
                var createFields = _customFieldsHandler.CreateFields() ?? new List<SchemaObjectCreateField>();
                foreach (var field in createFields)
                {
                    if (getFields.Any(x => x.Name == field.Name))
                    {
                        continue;
                    }
                    httpClient.CreateField(field, uiNotifier, _logger, "products", out var createErrorCount);
                    errorCount += createErrorCount;
                }
            }
        uiNotifier?.Invoke(string.Format(
                _localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/doneupdateschema",
                "Done updating schema for object products in ODP if necessary..."),
                "products"));
        }
        /// <summary>
        /// Seven columns, in the same order as the values built in WriteProductToStream.
        /// </summary>
        private string GetProductCSVHeader()
        {
            var headerItems = new[]
            {
                    "product_id",
                    "category",
                    "name",
                    "sku",
                    "price",
                    "parent_product_id",
                    "image_url"
                };

            return string.Join(",", headerItems);
        }

        /// <summary>
        /// Loads all images and all first parent entries of the batch in two bulk calls, then
        /// matches them to each entry in memory.
        /// </summary>
        private void WriteProductToStream(StreamWriter streamWriter, IEnumerable<EntryContentBase> entryContents, CultureInfo cultureInfo)
        {
            var assetRefs = entryContents.SelectMany(x => x.CommerceMediaCollection.Select(p => p.AssetLink));
            var images = _contentLoader.GetItems(assetRefs, new LoaderOptions { LanguageLoaderOption.MasterLanguage() }).OfType<IContentImage>();
            var dic = new Dictionary<Guid, ContentReference>();
            // The map is keyed by ContentGuid, so each entry must appear only once in the batch,
            // because Add throws on a repeated key.
            entryContents.ToList().ForEach(x =>
            {
                var parent = EntryContentBaseExtensions.GetParentEntries(x, _relationRepository).FirstOrDefault();
                if (parent != null) dic.Add(x.ContentGuid, parent);
            });
            var parentContents = _contentLoader.GetItems(dic.Values, cultureInfo).OfType<EntryContentBase>();
            foreach (var entry in entryContents)
            {
                // Matches on content ID alone: the first loaded image whose ID is among the
                // entry's asset links.
                var image = images.FirstOrDefault(i =>
                                     entry.CommerceMediaCollection.Select(m => m.AssetLink.ID).Contains(i.ContentLink.ID));
                var parent = parentContents.FirstOrDefault(p => dic.ContainsKey(entry.ContentGuid) && dic[entry.ContentGuid].ID == p.ContentLink.ID);
                var firstLink = EntryContentBaseExtensions.GetParentEntries(entry, _relationRepository).FirstOrDefault();

                // The code fills both product_id and sku, and price is always "0". An entry with
                // no parent entry uses its own code as parent_product_id, and the image URL is
                // absolute or empty.
                var lineItems = new[]
                    {
                        entry.Code,
                        string.Join(" > ", GetProductCategoryPath(entry.ParentLink).Reverse()),
                        entry.Name,
                        entry.Code,
                        "0",
                        parent == null ? entry.Code : parent.Code,
                        image == null ? "" : _urlResolver.GetUrl(image.ContentLink, cultureInfo.Name, new()
                        {
                            ContextMode = ContextMode.Default,
                            ForceAbsolute = true
                        })
                };
                var stringBuilder = new StringBuilder();
                stringBuilder.Append(lineItems.FromStrings());

                stringBuilder.Remove(stringBuilder.Length - 1, 1);
                streamWriter.WriteLine(stringBuilder.ToString());
            }

        }

        /// <summary>
        /// Yields names from the entry's node upward to the top node of its catalog. The caller
        /// reverses them into a root-first path joined by " &gt; ".
        /// </summary>
        private IEnumerable<string> GetProductCategoryPath(ContentReference parentLink)
        {
            // An entry placed directly under the catalog yields a single null, which string.Join
            // renders as an empty category. For a node "Shirts" under "Men", the walk yields
            // "Shirts", "Men", and the caller joins them as "Men > Shirts".
            var node = _contentLoader.Get<CatalogContentBase>(parentLink) as NodeContentBase;

            yield return node?.Name;

            // The walk stops at the catalog, which is no node.
            while (node != null && node.ParentLink != null)
            {
                node = _contentLoader.Get<CatalogContentBase>(node.ParentLink) as NodeContentBase;
                if (node != null)
                {
                    yield return node.Name;
                }
            }
        }

        /// <summary>
        /// Returns one page of changed entries. The change-record ids are turned into entry content
        /// links, loaded in the given culture, and any items that are not entries are dropped.
        /// </summary>
        private IEnumerable<EntryContentBase> GetChangedProducts(int catalogId, CultureInfo cultureInfo, DateTime fromDate, DateTime toDate, int start, int limit)
        {
            var contentRefs = _catalogEntryChangeDatabase.GetCatalogEntryChanges(fromDate, toDate, catalogId, start, limit)
                        .Select(x => x.EntryId).Select(x => _referenceConverter.GetContentLink(x, CatalogContentType.CatalogEntry, 0));
            return _contentLoader.GetItems(contentRefs, cultureInfo).OfType<EntryContentBase>();
        }
    }
}
