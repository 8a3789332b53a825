/*
 * Dispatches the Dictionaries section of a catalog import to readers for each kind of dictionary.
 * Read records the context's current node depth. It then advances the shared context reader while
 * the nodes stay deeper than that depth, so it stops at the first node back at the starting level
 * or above. Each recognised element name creates a dedicated reader over the same context, and
 * that reader consumes its own section. Unrecognised names are skipped node by node. Only
 * warehouses, association types and markets receive the extra services that this class holds.
 */
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.Markets;
using EPiServer.Security;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class DictionariesReader
    {
        private readonly CatalogImportContext _context;
        private readonly IMarketService _marketService;
        private readonly ICatalogSystem _catalogSystem;
        private readonly IWarehouseRepository _warehouseRepository;
        private readonly IPrincipalAccessor _principalAccessor;

        public DictionariesReader(CatalogImportContext context, IMarketService marketService, ICatalogSystem catalogSystem,
            IWarehouseRepository warehouseRepository, IPrincipalAccessor principalAccessor)
        {
            _context = context;
            _marketService = marketService;
            _catalogSystem = catalogSystem;
            _warehouseRepository = warehouseRepository;
            _principalAccessor = principalAccessor;
        }

        public void Read()
        {
            _context.ProgressManager.OnEvent("Start importing Dictionaries", ImportSteps.StartImportDictionaries);
            var currentDepth = _context.CurrentNodeDepth;
            // The depth check is what ends the loop. For example, if Dictionaries sits at depth 1,
            // its children at depth 2 and below are processed, and reading stops at the next node
            // of depth 1 or less.
            while (_context.ReadNextNode() && _context.CurrentNodeDepth > currentDepth)
            {
                switch (_context.CurrentNodeLocalName)
                {
                    case "Merchants":
                        new MerchantsReader(_context).Read();
                        break;

                    case "Packages":
                        new PackagesReader(_context).Read();
                        break;

                    case "TaxCategories":
                        new TaxCategoriesReader(_context).Read();
                        break;

                    case "Warehouses":
                        new WarehousesReader(_context, _warehouseRepository, _principalAccessor).Read();
                        break;

                    case "AssociationTypes":
                        new AssociationTypesReader(_context, _catalogSystem).Read();
                        break;

                    case "Markets":
                        new MarketsReader(_context, _marketService).Read();
                        break;
                }
            }

            _context.ProgressManager.OnEvent("Finished importing Dictionaries", ImportSteps.EndImportDictionaries);
        }
    }
}
