using System;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// The marketing options set in the application configuration file (appsettings.json) are used to initialize the marketing options object.
    /// </summary>
    [Options(ConfigurationSection = "Commerce")]
    public class MarketingOptions
    {
        /// <summary>
        /// Gets or sets the expiration time for marketing statistics. Default is one day.
        /// </summary>
        public TimeSpan StatisticsCacheExpiration { get; set; } = TimeSpan.FromDays(1);

        /// <summary>
        /// Gets or sets the expiration time for promotion information entries. Default is ten minutes.
        /// </summary>
        public TimeSpan PromotionInformationCacheExpiration { get; set; } = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Gets or sets the expiration time for a evaluable promotions. Default is 30 seconds. For evaluable promotions such as free-shipping there may be a need to adjust this value down to improve resolution.
        /// </summary>
        public TimeSpan EvaluablePromotionCacheExpiration { get; set; } = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Gets or sets the expiration time for discounted entries. Default is one minute.
        /// </summary>
        public TimeSpan DiscountedEntryCacheExpiration { get; set; } = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Gets or sets whether LinkableTypes are enabled. Default is false. For enabling/disabling the use of LinkableTypes
        /// </summary>
        public bool LinkableTypesEnabled { get; set; }
    }
}
