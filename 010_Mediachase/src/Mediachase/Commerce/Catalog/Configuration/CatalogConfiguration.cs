using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// The legacy catalog settings of the "CommerceFramework/Catalog" configuration section. When
    /// the section is absent every setting has its default.
    /// </summary>
    public class CatalogConfiguration : ConfigurationSection
    {
        private static readonly Lazy<CatalogConfiguration> _instance = new Lazy<CatalogConfiguration>(
            () => ConfigurationManager.GetSection("CommerceFramework/Catalog") as CatalogConfiguration ?? new CatalogConfiguration());

        /// <summary>
        /// Gets the configured settings.
        /// </summary>
        public static CatalogConfiguration Instance => _instance.Value;

        /// <summary>
        /// Gets the cache settings.
        /// </summary>
        [ConfigurationProperty("Cache", IsRequired = false)]
        public CatalogCacheElement Cache => (CatalogCacheElement)this["Cache"];

        [ConfigurationProperty("SalePriceTypes", IsRequired = false)]
        [ConfigurationCollection(typeof(SalePriceTypeElement))]
        private SalePriceTypeElementCollection SalePriceTypeElements => (SalePriceTypeElementCollection)this["SalePriceTypes"];

        /// <summary>
        /// Gets the configured sale price types.
        /// </summary>
        public IEnumerable<SalePriceTypeDefinition> SalePriceTypes =>
            SalePriceTypeElements.Cast<SalePriceTypeElement>().Select(x => new SalePriceTypeDefinition { Key = x.Key, Value = x.Value, Description = x.Description, ControlUrl = x.ControlUrl }).ToList();

        /// <summary>
        /// The cache settings of the catalog.
        /// </summary>
        public class CatalogCacheElement : ConfigurationElement
        {
            /// <summary>Gets whether catalog data is cached.</summary>
            [ConfigurationProperty("enabled", DefaultValue = true)]
            public bool IsEnabled => (bool)this["enabled"];

            /// <summary>Gets how long catalog collections stay cached.</summary>
            [ConfigurationProperty("collectionTimeout", DefaultValue = "00:15:00")]
            public TimeSpan CatalogCollectionTimeout => (TimeSpan)this["collectionTimeout"];

            /// <summary>Gets how long catalog entries stay cached.</summary>
            [ConfigurationProperty("entryTimeout", DefaultValue = "00:15:00")]
            public TimeSpan CatalogEntryTimeout => (TimeSpan)this["entryTimeout"];

            /// <summary>Gets how long catalog nodes stay cached.</summary>
            [ConfigurationProperty("nodeTimeout", DefaultValue = "00:15:00")]
            public TimeSpan CatalogNodeTimeout => (TimeSpan)this["nodeTimeout"];

            /// <summary>Gets how long the catalog schema stays cached.</summary>
            [ConfigurationProperty("schemaTimeout", DefaultValue = "01:00:00")]
            public TimeSpan CatalogSchemaTimeout => (TimeSpan)this["schemaTimeout"];
        }

        private class SalePriceTypeElement : ConfigurationElement
        {
            [ConfigurationProperty("key", IsRequired = true, IsKey = true)]
            public string Key => (string)this["key"];

            [ConfigurationProperty("value", IsRequired = true)]
            public int Value => (int)this["value"];

            [ConfigurationProperty("description", DefaultValue = "")]
            public string Description => (string)this["description"];

            [ConfigurationProperty("controlUrl", DefaultValue = "")]
            public string ControlUrl => (string)this["controlUrl"];
        }

        private class SalePriceTypeElementCollection : ConfigurationElementCollection
        {
            protected override ConfigurationElement CreateNewElement() => new SalePriceTypeElement();

            protected override object GetElementKey(ConfigurationElement element) => ((SalePriceTypeElement)element).Key;
        }
    }
}
