using System.IO;
using System.Linq;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Assets.ImportExport;
using Mediachase.Commerce.Catalog.ImportExport.Import;
using Mediachase.Commerce.Catalog.Internal;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Pricing;
using Mediachase.Data.Provider;
using Mediachase.MetaDataPlus.Internal;

namespace Mediachase.Commerce.Catalog.ImportExport
{
    /// <summary>
    /// Imports a catalog from the XML file of a folder, reporting progress through
    /// <see cref="ImportExportProgressMessage"/>.
    /// </summary>
    public class CatalogImportExport
    {
        /// <summary>
        /// Occurs when the import reports progress or a warning.
        /// </summary>
        public event ImportExportProgressMessageHandler ImportExportProgressMessage;

        /// <summary>
        /// Gets or sets whether the application has catalog content model types, so imported meta
        /// data is checked against them.
        /// </summary>
        public bool IsModelsAvailable { get; set; } = true;

        /// <summary>
        /// Imports the catalog XML file of the folder: <see cref="ImportJob.DefaultXmlFileInZip"/>,
        /// or else the folder's only XML file. Assets named in the file are read from the same folder.
        /// </summary>
        /// <param name="sourceDirectory">The folder holding the catalog XML file.</param>
        /// <param name="overwrite">Whether items that exist already are overwritten.</param>
        public void Import(string sourceDirectory, bool overwrite)
        {
            var sourceFile = FindCatalogFile(sourceDirectory);
            var locator = ServiceLocator.Current;
            var importer = new Importer(
                new ImportExportProgressManager(this, (source, args) => ImportExportProgressMessage?.Invoke(source, args)),
                locator.GetInstance<EntryIdentityResolver>(),
                locator.GetInstance<NodeIdentityResolver>(),
                locator.GetInstance<ICatalogSystem>(),
                locator.GetInstance<IPriceService>(),
                locator.GetInstance<IWarehouseRepository>(),
                locator.GetInstance<IInventoryService>(),
                locator.GetInstance<CatalogItemAssetImportExport>(),
                locator.GetInstance<IMarketService>(),
                locator.GetInstance<IConnectionStringHandler>(),
                locator.GetInstance<PriceTypeConfiguration>(),
                IsModelsAvailable,
                locator.GetInstance<ContentGuidAdmin>(),
                locator.GetInstance<CatalogMetaObjectRepository>(),
                locator.GetInstance<IPrincipalAccessor>());

            using (var stream = File.OpenRead(sourceFile))
            {
                importer.Import(stream, sourceDirectory, overwrite);
            }
        }

        private static string FindCatalogFile(string sourceDirectory)
        {
            var defaultFile = Path.Combine(sourceDirectory, ImportJob.DefaultXmlFileInZip);
            if (File.Exists(defaultFile))
            {
                return defaultFile;
            }

            var xmlFiles = Directory.GetFiles(sourceDirectory, "*.xml");
            if (xmlFiles.Length != 1)
            {
                throw new ImportExportException($"The folder '{sourceDirectory}' holds no '{ImportJob.DefaultXmlFileInZip}' and not exactly one XML file.");
            }

            return xmlFiles.Single();
        }
    }
}
