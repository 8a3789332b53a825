using System;
using System.Configuration;
using Mediachase.Commerce.Core;

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// The CommerceFramework/Marketing section of the configuration file. Without the section the defaults apply,
    /// and the marketing cache is off.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class MarketingConfiguration : ConfigurationSection
    {
        private static readonly Lazy<MarketingConfiguration> _instance = new Lazy<MarketingConfiguration>(
            () => (MarketingConfiguration)ConfigurationManager.GetSection("CommerceFramework/Marketing") ?? new MarketingConfiguration());

        /// <summary>
        /// Gets the marketing section of the configuration file.
        /// </summary>
        public static MarketingConfiguration Instance => _instance.Value;

        /// <summary>
        /// Gets the cache settings of the marketing system.
        /// </summary>
        [ConfigurationProperty("Cache", IsRequired = false)]
        public CacheConfiguration CacheConfig => (CacheConfiguration)this["Cache"];
    }
}
