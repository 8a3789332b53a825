/*
 * Holds customer caching settings: one switch for caching plus separate expiration times for
 * contacts, addresses, credit cards and organizations, split between single items and collections.
 */
using System;

namespace Mediachase.Commerce.Customers
{
    public class CustomerCacheOptions
    {
        public bool UseCache { get; set; } = true;
        /// <summary>
        /// Each expiration defaults to one minute and can be set on its own, so a collection may
        /// expire sooner or later than its single items.
        /// </summary>
        public TimeSpan ContactCollectionCacheExpiration { get; set; } = TimeSpan.FromMinutes(1);
        public TimeSpan ContactCacheExpiration { get; set; } = TimeSpan.FromMinutes(1);
        public TimeSpan AddressCollectionCacheExpiration { get; set; } = TimeSpan.FromMinutes(1);
        public TimeSpan AddressCacheExpiration {get;set;} = TimeSpan.FromMinutes(1);
        public TimeSpan CreditCardCollectionCacheExpiration {get;set;} = TimeSpan.FromMinutes(1);
        public TimeSpan CreditCardCacheExpiration {get;set;} = TimeSpan.FromMinutes(1);
        public TimeSpan OrganizationCollectionCacheExpiration {get;set;} = TimeSpan.FromMinutes(1);
        public TimeSpan OrganizationCacheExpiration {get;set;} = TimeSpan.FromMinutes(1);
    }
}
