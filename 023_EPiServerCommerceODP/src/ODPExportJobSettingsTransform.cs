/*
 * Fills ODPExportJobSettings from appSettings. Each flag falls back to true and each batch size to
 * 50 when the reader returns null. Two-part market keys build the flat MarketKeys list. Scoped
 * configurations that name no catalogs then add to that flat list. The rest are grouped under each
 * catalog they list, and repeated keys are skipped once a catalog already exists.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;

namespace EPiServer.Commerce.ODP
{
    internal static class ODPExportJobSettingsTransform
    {
        /// <summary>
        /// Entry point passed to the container, which reads the application's own appSettings.
        /// </summary>
        public static void Transform(ODPExportJobSettings options)
        {

            Transform(options, ConfigurationManager.AppSettings);

        }

        /// <summary>
        /// Takes the collection as a parameter, so the same mapping runs against any
        /// NameValueCollection.
        /// </summary>
        internal static void Transform(ODPExportJobSettings settings, NameValueCollection appSettings)
        {

            var configReader = new ODPConfigurationReader(appSettings);

            settings.ExportCatalog = configReader.ReadBool($"{ODPConfigurationReader.ODPSettingPrefix}ExportCatalog") ?? true;
            settings.ExportCustomers = configReader.ReadBool($"{ODPConfigurationReader.ODPSettingPrefix}ExportCustomers") ?? true;
            settings.ExportOrders = configReader.ReadBool($"{ODPConfigurationReader.ODPSettingPrefix}ExportOrders") ?? true;
            settings.IncludeProducts = configReader.ReadBool($"{ODPConfigurationReader.ODPSettingPrefix}IncludeProducts") ?? true;
            settings.ProductBatchSize = configReader.ReadInt($"{ODPConfigurationReader.ODPSettingPrefix}ProductBatchSize") ?? 50;
            settings.OrderBatchSize = configReader.ReadInt($"{ODPConfigurationReader.ODPSettingPrefix}OrderBatchSize") ?? 50;
            settings.CustomerBatchSize = configReader.ReadInt($"{ODPConfigurationReader.ODPSettingPrefix}CustomerBatchSize") ?? 50;


            var scopelessConfigKeys = configReader.ReadScopelessConfigurations();


            var dict = new Dictionary<string, MarketKey>();
            foreach(var unscopedConfigKey in scopelessConfigKeys)
            {
                // Strips the prefix and splits on dots. For example,
                // "episerver:odp.DEFAULT.AccessKey" becomes ["DEFAULT", "AccessKey"], while
                // "episerver:odp.ExportCatalog" gives one part and is skipped.
                var unscopedConfigKeyParts =  unscopedConfigKey.Replace(ODPConfigurationReader.ODPSettingPrefix, string.Empty).Split('.');


                // We need single weight appSetting key value for a particular market, should not include separator value as appsetting scope.
                if (unscopedConfigKeyParts.Length == 2)
                {
                    string marketId = unscopedConfigKeyParts[0];

                    // One MarketKey is created per market id on the first two-part key seen, so
                    // the AccessKey and EndpointUrl keys of the same market merge into a single
                    // entry. Any other second part still creates an entry but sets nothing.
                    if (!dict.ContainsKey(marketId))
                        dict.Add(marketId, new MarketKey { MarketId = marketId });
                    switch (unscopedConfigKeyParts[1])
                    {
                        case "AccessKey":
                            // The full key is rebuilt and read again, and a null value becomes an
                            // empty string.
                            dict[marketId].AccessKey = configReader.ReadString($"{ODPConfigurationReader.ODPSettingPrefix}{marketId}.AccessKey") ?? string.Empty;
                            break;
                        case "EndpointUrl":
                            dict[marketId].EndpointUrl = configReader.ReadString($"{ODPConfigurationReader.ODPSettingPrefix}{marketId}.EndpointUrl") ?? string.Empty;
                            break;
                    }
                }
            }

            // This is set before the scoped loop, because catalog-less scopes append to this same
            // list.
            settings.MarketKeys = dict.Values.ToList();


            var result = new Dictionary<string, List<MarketKey>>();
            
            foreach (var configuration in configReader.GetMarketKeyConfigurations())
            {
                if (string.IsNullOrWhiteSpace(configuration.Catalogs))
                {
                    ParseMarketKeys(configuration).ForEach(settings.MarketKeys.Add);
                    continue;
                }

                // Catalog names are split on semicolons and trimmed. For example, "Fashion;
                // Electronics" yields "Fashion" and "Electronics", and the scope's market keys are
                // registered under each of them.
                foreach(var catalog in configuration.Catalogs.Split(new[] { Constants.ValueSeparator }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToList())
                {
                    if (result.ContainsKey(catalog))
                    {
                        foreach (var marketKey in ParseMarketKeys(configuration))
                        {
                            // A key counts as a repeat when the access key matches exactly and the
                            // market id and endpoint match ignoring case. For example, if two
                            // scopes both list "Fashion" with market "US" and the same key and
                            // URL, only the first is kept.
                            if (!result[catalog].Any(x => x.AccessKey == marketKey.AccessKey
                                && x.MarketId.Equals(marketKey.MarketId, StringComparison.OrdinalIgnoreCase)
                                && x.EndpointUrl.Equals(marketKey.EndpointUrl, StringComparison.OrdinalIgnoreCase)))
                                result[catalog].Add(marketKey);
                        }
                    }
                    else
                    {
                        // The first scope for a catalog adds its list unchecked, so repeats within
                        // one scope's MarketIds remain.
                        result.Add(catalog, ParseMarketKeys(configuration));
                    }
                }

            }

            settings.MarketKeysByCatalog = result;
        }


        /// <summary>
        /// Turns each semicolon-separated market id into a MarketKey that shares the scope's access
        /// key and endpoint. For example, "US;SE" gives two keys. A blank MarketIds gives an empty
        /// list.
        /// </summary>
        private static List<MarketKey> ParseMarketKeys(MarketKeyConfiguration configuration)
        {
            if (!string.IsNullOrWhiteSpace(configuration.MarketIds))
            {
                return configuration.MarketIds.Split(new[] { Constants.ValueSeparator }, StringSplitOptions.RemoveEmptyEntries).Select(
                    x => new MarketKey
                    {
                        AccessKey = configuration.AccessKey,
                        EndpointUrl = configuration.EndpointUrl,
                        MarketId = x.Trim()
                    }).ToList();
            }

            return new List<MarketKey>();            
        }

    }
}
