/*
 * Resolves catalog cache settings from one of two sources: while LegacyConfiguration.IsDisabled is
 * false, each method reads the CatalogConfiguration singleton, otherwise it reads the
 * CatalogOptions instance passed in. GetReadMode builds on IsCacheEnabled, so it follows the same
 * source choice.
 */
using System;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Catalog.Internal
{
    internal static class CatalogOptionsExtensions
    {
        public static bool IsCacheEnabled(this CatalogOptions catalogOptions)
        {
            // IsDisabled is parsed once and cached, and a missing or unparsable setting counts as
            // false, so the legacy branch is the default and stays fixed for the process.
            if (!LegacyConfiguration.IsDisabled)
            {
                return CatalogConfiguration.Instance.Cache.IsEnabled;
            }

            // catalogOptions is dereferenced only on this path, so in legacy mode a null argument
            // is never touched.
            return catalogOptions.Cache.UseCache;
        }

        public static TimeSpan GetCollectionCacheExpiration(this CatalogOptions catalogOptions)
        {
            if (!LegacyConfiguration.IsDisabled)
            {
                return CatalogConfiguration.Instance.Cache.CatalogCollectionTimeout;
            }

            return catalogOptions.Cache.CollectionCacheExpiration;
        }

        public static TimeSpan GetEntryCacheExpiration(this CatalogOptions catalogOptions)
        {
            if (!LegacyConfiguration.IsDisabled)
            {
                return CatalogConfiguration.Instance.Cache.CatalogEntryTimeout;
            }

            return catalogOptions.Cache.EntryCacheExpiration;
        }

        public static TimeSpan GetNodeCacheExpiration(this CatalogOptions catalogOptions)
        {
            if (!LegacyConfiguration.IsDisabled)
            {
                return CatalogConfiguration.Instance.Cache.CatalogNodeTimeout;
            }

            return catalogOptions.Cache.NodeCacheExpiration;
        }

        public static TimeSpan GetCurrencyCacheExpiration(this CatalogOptions catalogOptions)
        {
            if (!LegacyConfiguration.IsDisabled)
            {
                // In legacy mode the currency expiration comes from the schema timeout.
                return CatalogConfiguration.Instance.Cache.CatalogSchemaTimeout;
            }

            return catalogOptions.Cache.CurrencyCacheExpiration;
        }

        public static ReadMode GetReadMode(this CatalogOptions catalogOptions)
        {
            // Enabled caching gives Original and disabled gives SuppressCaching.
            return catalogOptions.IsCacheEnabled() ? ReadMode.Original : ReadMode.SuppressCaching;
        }
    }
}
