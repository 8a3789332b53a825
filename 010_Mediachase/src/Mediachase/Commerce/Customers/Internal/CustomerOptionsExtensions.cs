/*
 * Chooses where customer cache settings come from. While LegacyConfiguration.IsDisabled is false,
 * each method reads the Cache element of the CommerceFramework/Customers configuration section and
 * ignores the options passed in. Otherwise it reads the matching value from options.Cache. Every
 * method makes this same two-way choice for one setting: the enabled flag or one of eight
 * expiration times.
 */
using System;
using Mediachase.Commerce.Catalog.Internal;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Customers.Configuration;

namespace Mediachase.Commerce.Customers.Internal
{
    internal static class CustomerOptionsExtensions
    {
        public static bool IsCacheEnabled(this CustomerOptions options)
        {
            // IsEnabled on the legacy element keeps its first read, and a value set on that
            // element overrides the file value from then on.
            if (!LegacyConfiguration.IsDisabled)
            {
                return CustomerConfiguration.Instance.Cache.IsEnabled;
            }
            return options.Cache.UseCache;
        }

        public static TimeSpan GetContactCollectionCacheExpiration(this CustomerOptions options)
        {
            if (!LegacyConfiguration.IsDisabled)
            {
                // Example: with legacy configuration on and contactCollectionTimeout="00:05:00" in
                // the section, this returns five minutes whatever options.Cache holds.
                return CustomerConfiguration.Instance.Cache.ContactCollectionTimeout;
            }
            // Reached only when legacy configuration is disabled, so options.Cache is dereferenced
            // only on this path.
            return options.Cache.ContactCollectionCacheExpiration;
        }

        public static TimeSpan GetContactCacheExpiration(this CustomerOptions options)
        {
            if (!LegacyConfiguration.IsDisabled)
            {
                return CustomerConfiguration.Instance.Cache.ContactTimeout;
            }
            return options.Cache.ContactCacheExpiration;
        }

        public static TimeSpan GetAddressCollectionCacheExpiration(this CustomerOptions options)
        {
            if (!LegacyConfiguration.IsDisabled)
            {
                return CustomerConfiguration.Instance.Cache.AddressCollectionTimeout;
            }
            return options.Cache.AddressCollectionCacheExpiration;
        }

        public static TimeSpan GetAddressCacheExpiration(this CustomerOptions options)
        {
            if (!LegacyConfiguration.IsDisabled)
            {
                return CustomerConfiguration.Instance.Cache.AddressTimeout;
            }
            return options.Cache.AddressCacheExpiration;
        }

        public static TimeSpan GetCreditCardCollectionCacheExpiration(this CustomerOptions options)
        {
            if (!LegacyConfiguration.IsDisabled)
            {
                return CustomerConfiguration.Instance.Cache.CreditCardCollectionTimeout;
            }
            return options.Cache.CreditCardCollectionCacheExpiration;
        }

        public static TimeSpan GetCreditCardCacheExpiration(this CustomerOptions options)
        {
            if (!LegacyConfiguration.IsDisabled)
            {
                return CustomerConfiguration.Instance.Cache.CreditCardTimeout;
            }
            return options.Cache.CreditCardCacheExpiration;
        }

        public static TimeSpan GetOrganizationCollectionCacheExpiration(this CustomerOptions options)
        {
            if (!LegacyConfiguration.IsDisabled)
            {
                // The section marks each timeout attribute as required, so the legacy path has a
                // value for every expiration read here.
                return CustomerConfiguration.Instance.Cache.OrganizationCollectionTimeout;
            }
            return options.Cache.OrganizationCollectionCacheExpiration;
        }

        public static TimeSpan GetOrganizationCacheExpiration(this CustomerOptions options)
        {
            if (!LegacyConfiguration.IsDisabled)
            {
                return CustomerConfiguration.Instance.Cache.OrganizationTimeout;
            }
            return options.Cache.OrganizationCacheExpiration;
        }
    }
}
