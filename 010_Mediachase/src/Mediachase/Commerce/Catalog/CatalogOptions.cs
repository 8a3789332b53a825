/*
 * Holds catalog settings bound from the "Commerce" configuration section, each with an in-code
 * default used when configuration leaves it unset. It also installs the catalog meta-data schema
 * from an embedded resource. DefaultCatalogMetaDataModule reads AutoConfigure and calls
 * ConfigureMetaData only when the CatalogEntry meta class is missing.
 */
using System.Collections.Generic;
using System.IO;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Catalog
{
    [Options(ConfigurationSection = "Commerce")]
    public class CatalogOptions
    {
        /// <summary>
        /// Defaults to true; when false, DefaultCatalogMetaDataModule never calls
        /// ConfigureMetaData, so the schema must already be in place.
        /// </summary>
        public bool AutoConfigure { get; set; } = true;
        public CatalogCacheOptions Cache { get; set; } = new CatalogCacheOptions();
        public List<SalePriceTypeDefinition> SalePriceTypes { get; set; } = new List<SalePriceTypeDefinition>();
        public int CatalogImportBatchSize { get; set; } = 200;
        public int CommandTimeout { get; set; } = -1;
        public CatalogEventLevel CatalogEventLevel { get; set; } = CatalogEventLevel.All;
        public int SimplifiedCatalogListingThreshold { get; set; } = 2000;
        public bool ShowVariationListPrice { get; set; }
        public bool DisableCatalogEventDrivenIndexing { get; set; }
        public int DraftMigrationBatchSize { get; set; } = 5000;
        public System.TimeSpan DraftMigrationTimeSpan { get; set; } = System.TimeSpan.FromHours(1);
        public bool EnsurePublishedVersionInAllLanguages { get; set; } = true;
        public int ArchivedThreshold { get; set; } = 30;
        public bool SkipCatalogContentModelCheck { get; set; }
        public bool IgnorePropertyAndMetafieldMisMatch { get; set; }
        public bool EnableFeatureGetReferencesInCatalog { get; set; }

        /// <summary>
        /// Configures the meta data.
        /// </summary>
        public void ConfigureMetaData()
        {
            // The embedded CatalogSystem bytes are read as one string and handed to
            // MetaInstaller.Restore against the shared catalog meta-data context.
            var reader = new StreamReader(new MemoryStream(CatalogResources.CatalogSystem));
            new MetaInstaller().Restore(CatalogContext.MetaDataContext, reader.ReadToEnd());
            // The reader, and the memory stream it wraps, are disposed only after Restore returns.
            reader.Dispose();
        }
    }
}
