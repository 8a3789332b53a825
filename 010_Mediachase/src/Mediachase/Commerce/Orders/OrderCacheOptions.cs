using System;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// OrderCacheOptions holds order caching options and default cache expirations
    /// </summary>
    public class OrderCacheOptions
    {
        /// <summary>
        /// Gets or sets the cache is enabled. The default is true.
        /// </summary>
        public bool UseCache { get; set; } = true;

        /// <summary>
        /// Gets or sets the jurisdiction cache expiration.
        /// The default is 1 hour.
        /// </summary>
        public TimeSpan JurisdictionCacheExpiration { get; set; } = TimeSpan.FromHours(1);

        /// <summary>
        /// Gets or sets the tax cache expiration.
        /// The default is 1 hour.
        /// </summary>
        public TimeSpan TaxCacheExpiration { get; set; } = TimeSpan.FromHours(1);

        /// <summary>
        /// Gets or sets the country cache expiration.
        /// The default is 1 hour.
        /// </summary>
        public TimeSpan CountryCacheExpiration { get; set; } = TimeSpan.FromHours(1);

        /// <summary>
        /// Gets or sets the payment cache expiration.
        /// The default is 1 day.
        /// </summary>
        public TimeSpan PaymentCacheExpiration { get; set; } = TimeSpan.FromDays(1);

        /// <summary>
        /// Gets or sets the shipping cache expiration.
        /// The default is 1 day.
        /// </summary>
        public TimeSpan ShippingCacheExpiration { get; set; } = TimeSpan.FromDays(1);

        /// <summary>
        /// Gets or sets the status cache expiration.
        /// The default is 10 seconds.
        /// </summary>
        public TimeSpan StatusCacheExpiration { get; set; } = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Gets or sets the pick list cache expiration.
        /// The default is 20 seconds.
        /// </summary>
        public TimeSpan PickListCacheExpiration { get; set; } = TimeSpan.FromSeconds(20);

        /// <summary>
        /// DO NOT USEs this option as it has been NO LONGER IN USE since version 12.5
        /// Gets or sets the order cache expiration.
        /// The default is 10 minutes.
        /// </summary>
        public TimeSpan OrderCacheExpirationLegacy { get; set; } = TimeSpan.FromMinutes(10);

        /// <summary>
        ///  Gets or sets the order cache expiration.
        ///  The default is 10 minutes.
        ///  You can set it the same value as CacheEvictionPolicy.UserReferenceExpiration,
        ///  because this is used to removed cache of order after it saved. We do not need to have order cache with key getuserorders_username any more)
        /// </summary>
        public TimeSpan OrderCacheExpiration { get; set; } = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Gets or sets the user order cache expiration.
        /// The default is 5 minutes.
        /// </summary>
        public TimeSpan UserOrderCacheExpiration { get; set; } = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Determines whether order repository cache is disabled
        /// Used to improve performance during migration.
        /// </summary>
        /// <value>
        ///   <c>true</c> if order repository cache is disabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsOrderRepositoryCacheDisabled { get; set; }
    }
}
