using Mediachase.Commerce.Internal;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace EPiServer.Commerce.ODP
{
    /// <summary>
    /// Derived from ConfigurationReader. Provides additional capabilities for reading, parsing, validating and pre-transforming custom
    /// configurations that contain optional scope values.
    /// </summary>
    internal class ODPConfigurationReader : ConfigurationReader
    {
        private readonly NameValueCollection _odpConfigValues;
        private List<string> _scopes;
        private List<MarketKeyConfiguration> _marketKeyConfigurations;

        internal const string ODPSettingPrefix = "episerver:odp.";
        

        /// <summary>
        ///  Initializes a new instance of the <see cref="ODPConfigurationReader"/> class.
        /// </summary>
        public ODPConfigurationReader(NameValueCollection configValues) : base(configValues)
        {
            _odpConfigValues = configValues;
        }

        /// <summary>
        /// Returns key/value collections for all unscoped configurations.
        /// </summary>
        public IEnumerable<string> ReadScopelessConfigurations()
        {
            // Keys such as "episerver:odp.AccessKey.<scope>" belong to a scope and are left out,
            // so that "episerver:odp.<market>.AccessKey" is treated only as a per-market key.
            List<string> scopedConfigurationKeys = new List<string>()
            {
               $"{Constants.AccessKey}{Constants.ScopeSeparator}",
               $"{Constants.EndpointUrlKey}{Constants.ScopeSeparator}",
               $"{Constants.MarketIdsKey}{Constants.ScopeSeparator}",
               $"{Constants.CatalogsKey}{Constants.ScopeSeparator}"
            };

            // Returns null, rather than an empty sequence, when no collection was given.
            return _odpConfigValues?.AllKeys.Where(k => k.StartsWith(ODPSettingPrefix) && !scopedConfigurationKeys.Any(s => k.Contains(s)));
        }


        /// <summary>
        /// Returns a list of configuration collections.
        /// Each returned collection represents a single scoped configuration set.
        /// </summary>
        public List<MarketKeyConfiguration> GetMarketKeyConfigurations()
        {
            // The parsed list is cached on this reader instance, so later changes to the
            // collection are not seen.
            if(_marketKeyConfigurations != null)
            {
                return _marketKeyConfigurations;
            }

            // Construct new collection
            _marketKeyConfigurations = new List<MarketKeyConfiguration>();

            // Add instance for each personalization setting group found in the config.
            foreach (var scope in GetScopes())
            {
                _marketKeyConfigurations.Add(ParseConfiguration(scope));
            }

            return _marketKeyConfigurations;
        }

        /// <summary>
        /// Performs basic assertions on the integrity of the application settings
        /// </summary>
        public void Validate()
        {
            foreach(var marketKeyConfig in GetMarketKeyConfigurations())
            {
                marketKeyConfig.Validate();
            }
        }

        /// <summary>
        /// Each distinct suffix becomes one scope, in the order it first appears. For example,
        /// "episerver:odp.MarketIds.eu" and "episerver:odp.AccessKey.eu" together yield the single
        /// scope "eu".
        /// </summary>
        private List<string> GetScopes()
        {

            if (_scopes != null)
            {
                return _scopes;
            }

            _scopes = new List<string>();


            List<string> scopedConfigurationKeys = new List<string>()
            {
               $"{Constants.AccessKey}{Constants.ScopeSeparator}",
               $"{Constants.EndpointUrlKey}{Constants.ScopeSeparator}",
               $"{Constants.MarketIdsKey}{Constants.ScopeSeparator}",
               $"{Constants.CatalogsKey}{Constants.ScopeSeparator}"
            };

            // For each configured app setting, determine if it's scoped. If
            // so add it a collection used to create separate configurations for
            // each scope that we find.
            foreach (var key in _odpConfigValues.AllKeys.Where(key => scopedConfigurationKeys.Any(x => key.StartsWith(x))))
            {

                 // The scope is whatever follows the last dot, so a scope name containing a dot
                 // keeps only its final segment.
                 var scope = key.Substring(key.LastIndexOf('.')).TrimStart('.');

                if(!_scopes.Contains(scope))
                {
                    _scopes.Add(scope);
                }

            }

            return _scopes;
        }

        private MarketKeyConfiguration ParseConfiguration(string scope)
        {
            var baseUrl = GetSettingByScope<string>(Constants.EndpointUrlKey, scope);
            var accessKey = GetSettingByScope<string>(Constants.AccessKey, scope);
            var marketIds = GetSettingByScope<string>(Constants.MarketIdsKey, scope);
            var catalogs =  GetSettingByScope<string>(Constants.CatalogsKey, scope);


            return new MarketKeyConfiguration(scope, baseUrl, accessKey, marketIds, catalogs);

        }

        private T GetSettingByScope<T>(string key, string scope)
        {
            var scopeSuffix = '.' + scope;
            // A missing key returns default(T), which is null for string.
            return ConvertTo<T>(_odpConfigValues[key + scopeSuffix],default(T));
        }

        private static T ConvertTo<T>(string value, T defaultValue)
        {
            if (value == null)
            {
                return defaultValue;
            }

            // A value that cannot be converted raises the converter's exception here instead of
            // falling back to the default.
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(value);
        }
    }
}
