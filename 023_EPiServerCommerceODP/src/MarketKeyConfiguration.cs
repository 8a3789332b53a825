/*
 * Holds one scope's raw ODP settings as read from appSettings: endpoint URL, access key, and
 * semicolon-separated market ids and catalogs. The configuration reader builds one instance per
 * scope name found among the keys. Validate checks that the required values are present and that
 * the URL is well formed, while IsEmpty reports whether every value, the scope included, is blank.
 */
using System;
using System.Configuration;
using System.Text;

namespace EPiServer.Commerce.ODP
{



    /// <summary>
    ///     Contains personalization configuration values parsed from both
    ///     unscoped and scoped appSettings.
    /// </summary>
    internal class MarketKeyConfiguration
    {



        public MarketKeyConfiguration(string scope, string endpointUrl, string accessKey, string marketIds, string catalogs)
        {
            Scope = scope;
            EndpointUrl = endpointUrl;
            AccessKey = accessKey;
            MarketIds = marketIds;
            Catalogs = catalogs;
        }

        public string Scope { get; set; }
        public string EndpointUrl { get; }
        public string AccessKey { get; }
        public string Catalogs { get; }
        public string MarketIds { get; }

        /// <summary>
        ///     Validates that a configurations contain necessary information.
        /// </summary>
        internal void Validate()
        {
            // Catalogs is not required here. A scope without catalogs still passes, and the
            // transform then adds its market keys to the flat list instead of grouping them by
            // catalog.
            if (string.IsNullOrEmpty(EndpointUrl) ||
                string.IsNullOrEmpty(MarketIds) ||
                string.IsNullOrEmpty(AccessKey))
            {
                var sb = new StringBuilder();

                // The message names only the scope, not which of the three settings is absent.
                sb.Append(Scope + " has been defined in appSettings but is missing one or more required settings.");

                throw new ConfigurationErrorsException(sb.ToString());
            }

            if (!Uri.IsWellFormedUriString(EndpointUrl, UriKind.Absolute))
            {
                throw new UriFormatException("Invalid base api url provided for Episerver Personalization: " + EndpointUrl);
            }
        }

        /// <summary>
        ///     Returns true if the configuration does not contain any values.
        /// </summary>
        internal bool IsEmpty() => string.IsNullOrWhiteSpace(Scope) &&
                   string.IsNullOrWhiteSpace(EndpointUrl) &&
                   string.IsNullOrWhiteSpace(AccessKey) &&
                   string.IsNullOrWhiteSpace(MarketIds) &&
                   string.IsNullOrWhiteSpace(Catalogs);

       
    }
}
