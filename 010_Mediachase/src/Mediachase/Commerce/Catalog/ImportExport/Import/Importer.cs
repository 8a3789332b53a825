/*
 * Runs a catalog XML import from a stream. It builds one CatalogImportContext and a reader for
 * each section, then walks the elements and hands each recognised section to its reader. The
 * readers share the identity resolver, the content-guid map and one node cache. Node ids and
 * parent links gathered while reading Nodes are therefore available when Relations are read.
 * Reaching Relations also saves entries whose URI segments were generated and nodes whose URI
 * segment changed. When a catalog DTO was loaded, catalog updating and updated events bracket the
 * work, and progress is reported from 0 to 100.
 */
using System;
using System.IO;
using System.Xml;
using EPiServer.ServiceLocation;
using EPiServer.Security;
using Mediachase.Commerce.Assets.ImportExport;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Internal;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.Pricing;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Catalog.Events;
using Mediachase.MetaDataPlus.Internal;
using Mediachase.Data.Provider;
using Microsoft.Extensions.Options;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class Importer
    {
        private readonly ImportExportProgressManager _progressManager;

        private readonly EntryIdentityResolver _entryIdentityResolver;

        private readonly NodeIdentityResolver _nodeIdentityResolver;

        private readonly IConnectionStringHandler _connectionHandler;

        private readonly ContentGuidAdmin _contentGuidAdmin;

        private readonly ICatalogSystem _catalogSystem;

        private readonly IPriceService _priceService;

        private readonly IWarehouseRepository _warehouseRepository;

        private readonly IInventoryService _inventoryService;

        private readonly CatalogItemAssetImportExport _assetImportExport;

        private readonly IMarketService _marketService;

        private readonly PriceTypeConfiguration _priceTypeConfiguration;

        private readonly CatalogMetaObjectRepository _catalogMetaObjectRepository;

        /// <summary>
        /// Gates the CatalogItemAssetCollection section: assets are read only when this is true.
        /// </summary>
        private readonly bool _isModelsAvailable;

        private readonly IPrincipalAccessor _principalAccessor;

        /// <summary>
        /// Not passed to the constructor; resolved through the service locator when Service is
        /// read, which Import does for the entry batch size.
        /// </summary>
        private readonly Injected<IOptions<CatalogOptions>> _catalogOptions;

        public Importer(
            ImportExportProgressManager progressManager,
            EntryIdentityResolver entryIdentityResolver,
            NodeIdentityResolver nodeIdentityResolver,
            ICatalogSystem catalogSystem,
            IPriceService priceService,
            IWarehouseRepository warehouseRepository,
            IInventoryService inventoryService,
            CatalogItemAssetImportExport assetImportExport,
            IMarketService marketService,
            IConnectionStringHandler connectionHandler,
            PriceTypeConfiguration priceTypeConfiguration,
            bool isModelsAvailable,
            ContentGuidAdmin contentGuidAdmin,
            CatalogMetaObjectRepository catalogMetaObjectRepository,
            IPrincipalAccessor principalAccessor)
        {
            _progressManager = progressManager;
            _entryIdentityResolver = entryIdentityResolver;
            _nodeIdentityResolver = nodeIdentityResolver;
            _contentGuidAdmin = contentGuidAdmin;
            _catalogMetaObjectRepository = catalogMetaObjectRepository;
            _catalogSystem = catalogSystem;
            _priceService = priceService;
            _warehouseRepository = warehouseRepository;
            _inventoryService = inventoryService;
            _assetImportExport = assetImportExport;
            _marketService = marketService;
            _connectionHandler = connectionHandler;
            _priceTypeConfiguration = priceTypeConfiguration;
            _isModelsAvailable = isModelsAvailable;
            _principalAccessor = principalAccessor;
        }

        public void Import(Stream stream, string sourceDirectory, bool overwrite)
        {
            // Dropping comments and insignificant whitespace means the loop below only has to step
            // over element and end-element nodes.
            var xmlReaderSettings = new XmlReaderSettings
            {
                IgnoreComments = true,
                IgnoreWhitespace = true
            };

            using (var xmlReader = XmlReader.Create(stream, xmlReaderSettings))
            {
                // Entry batch size comes from CatalogOptions.CatalogImportBatchSize; other batch
                // frequencies stay at the context's own values.
                var context = new CatalogImportContext(sourceDirectory, xmlReader, overwrite, _progressManager)
                {
                    BatchSaveFrequencyForEntries = _catalogOptions.Service.Value.CatalogImportBatchSize
                };

                var uriValidator = new UriValidator(_progressManager);
                var contentGuidToContentIdMap = new ContentGuidToContentIdMap(_contentGuidAdmin);

                var identityResolver = new IdentityResolver(_entryIdentityResolver, _nodeIdentityResolver);
                // A new cache per Import call, so node ids and pending parent links never carry
                // over between imports; NodesReader fills it and RelationsReader reads it.
                var catalogNodeCache = new ImportCatalogNodeCache(_nodeIdentityResolver);

                var metaDataReader = new MetaDataReader(_catalogMetaObjectRepository, _principalAccessor);

                var catalogReader = new CatalogReader(context, _catalogSystem, uriValidator, contentGuidToContentIdMap, metaDataReader);
                var nodesReader = new NodesReader(context, _catalogSystem, identityResolver, contentGuidToContentIdMap, metaDataReader, new NodeSeosReader(context, uriValidator));
                var entriesReader = new EntriesReader(
                    context,
                    metaDataReader,
                    new PricesReader(context, _priceTypeConfiguration),
                    new WarehouseInventoriesReader(),
                    new VariationsReader(_warehouseRepository),
                    new EntrySeosReader(context, uriValidator),
                    new EntriesCommitter(_catalogSystem, _progressManager, _priceService, _inventoryService, _catalogMetaObjectRepository, _connectionHandler),
                    new SalePricesReader(), 
                    new MetaEntriesLoader(identityResolver, contentGuidToContentIdMap), 
                    new ExistingEntriesLoader(_catalogSystem));
                var relationsReader = new RelationsReader(context, _catalogSystem, identityResolver);
                var associationsReader = new AssociationsReader(context, _catalogSystem, identityResolver);

                var metaDataSchemeReader = new MetaDataSchemeReader(context);
                var dictionariesReader = new DictionariesReader(context
                    ,_marketService
                    ,_catalogSystem
                    ,_warehouseRepository
                    ,_principalAccessor);

                var assetsReader = new CatalogItemAssetsReader(context, _assetImportExport);

                CatalogDto catalogImported = null;

                _progressManager.OnEvent("Starting import...", 0d);

                // If the file starts with an XML declaration, these two reads land on it and then
                // on the root element, so the loop's first Read moves to the root's first child.
                xmlReader.Read();
                xmlReader.Read();

                while (xmlReader.Read())
                {
                    if (xmlReader.EOF)
                    {
                        break;
                    }

                    // End tags and self-closing elements carry no section content, so they are
                    // skipped.
                    if (!xmlReader.IsStartElement() || xmlReader.IsEmptyElement)
                    {
                        continue;
                    }

                    // The section checks are separate ifs rather than else-if, so more than one
                    // can be tested on the same pass through the loop.
                    if (xmlReader.At("MetaDataScheme"))
                    {
                        metaDataSchemeReader.Read(xmlReader);
                    }

                    if (xmlReader.At("Dictionaries"))
                    {
                        dictionariesReader.Read();
                    }

                    if (xmlReader.At("Catalog"))
                    {
                        catalogReader.Read(xmlReader);
                        // The catalog is reloaded by the id the catalog reader stored on the
                        // context; the DTO is kept for the updated event after the loop.
                        catalogImported = CatalogContext.Current.GetCatalogDto(context.CatalogId);
                        // The updating event and progress message are raised only when a DTO came
                        // back.
                        if (catalogImported?.Catalog[0] != null)
                        {
                            _progressManager.OnEvent("Importing catalog " + catalogImported.Catalog[0].Name, ImportSteps.EndImportCatalogProperties);
                            EventContext.Instance.RaiseCatalogUpdatingEvent(catalogImported, new CatalogEventArgs("updating", null));
                        }
                    }

                    if (xmlReader.At("Nodes"))
                    {
                        // The node cache passed here is the same instance RelationsReader gets,
                        // which lets relations refer to nodes created in this section.
                        nodesReader.Read(catalogNodeCache);
                    }

                    if (xmlReader.At("Entries"))
                    {
                        entriesReader.Read();
                    }

                    if (xmlReader.At("Relations"))
                    {
                        relationsReader.Read(catalogNodeCache);
                        SaveCatalogEntryDtoByBatch(entriesReader.EntriesWithAutoGeneratedUriSegments);
                        _catalogSystem.SaveCatalogNode(nodesReader.NodesWithChangedUriSegment);
                    }

                    if (xmlReader.At("Associations"))
                    {
                        associationsReader.Read();
                    }

                    // Both conditions must hold; without models the asset section is passed over.
                    if (xmlReader.At("CatalogItemAssetCollection") && _isModelsAvailable)
                    {
                        assetsReader.Read(xmlReader);
                    }


                }

                // Pairs with the updating event raised when the Catalog section was read; progress
                // reaches 99 here and 100 just below.
                if (catalogImported?.Catalog[0] != null)
                {
                    _progressManager.OnEvent("Imported catalog " + catalogImported.Catalog[0].Name, 99);
                    EventContext.Instance.RaiseCatalogUpdatedEvent(catalogImported, new CatalogEventArgs("updated", null));
                }

                _progressManager.OnEvent("Import successfully finished.", 100);

                // The context is disposed here, inside the using block, before the XmlReader it
                // wraps is disposed when the block ends.
                context.Dispose();
            }
        }

        /// <summary>
        /// Fewer than 200 entries are saved in one call. Larger sets are copied into fresh DTOs and
        /// saved every 200 rows. For example, 450 entries are saved after rows 200 and 400, and the
        /// final call saves the remaining 50.
        /// </summary>
        private void SaveCatalogEntryDtoByBatch(CatalogEntryDto dto)
        {
            var itemCount = 0;
            if (dto.CatalogEntry.Count < 200)
            {
                _catalogSystem.SaveCatalogEntry(dto);
            }
            else
            {
                var entryDto = new CatalogEntryDto();
                foreach (CatalogEntryDto.CatalogEntryRow newEntry in dto.CatalogEntry)
                {
                    // DataTable.ImportRow keeps the row's state and values, so the copy saves as
                    // the added or modified row it was in the source DTO.
                    entryDto.CatalogEntry.ImportRow(newEntry);

                    // Each entry's SEO rows are copied with it, so they are saved in the same
                    // batch as their entry.
                    foreach (CatalogEntryDto.CatalogItemSeoRow seo in newEntry.GetCatalogItemSeoRows())
                    {
                        entryDto.CatalogItemSeo.ImportRow(seo);
                    }
                    itemCount++;
                    if (itemCount % 200 == 0)
                    {
                        _catalogSystem.SaveCatalogEntry(entryDto);
                        entryDto = new CatalogEntryDto();
                    }
                }

                // Save last Catalog Dto
                _catalogSystem.SaveCatalogEntry(entryDto);
            }
        }
    }
}
