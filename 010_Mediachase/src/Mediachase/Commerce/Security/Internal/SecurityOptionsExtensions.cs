/*
 * Resolves each security cache setting from one of two sources. When
 * LegacyConfiguration.IsDisabled is set, the value comes from the SecurityOptions instance.
 * Otherwise it is read from the Cache element of the configuration section singleton. All three
 * methods share this branch, so they switch sources together.
 */
using System;
using Mediachase.Commerce.Catalog.Internal;
using Mediachase.Commerce.Security.Configuration;

namespace Mediachase.Commerce.Security.Internal
{
    internal static class SecurityOptionsExtensions
    {
        public static bool IsCacheEnabled(this SecurityOptions securityOptions)
        {
            if (LegacyConfiguration.IsDisabled)
            {
                return securityOptions.UseCache;
            }

            // On this path the options argument is not consulted at all.
            return SecurityConfigurationSection.Instance.Cache.IsEnabled;
        }

        public static TimeSpan GetUserCollectionCacheExpiration(this SecurityOptions securityOptions)
        {
            if (LegacyConfiguration.IsDisabled)
            {
                return securityOptions.UserCollectionCacheExpiration;
            }

            return SecurityConfigurationSection.Instance.Cache.UserCollectionTimeout;
        }

        public static TimeSpan GetUserCacheExpiration(this SecurityOptions securityOptions)
        {
            if (LegacyConfiguration.IsDisabled)
            {
                return securityOptions.UserCacheExpiration;
            }

            return SecurityConfigurationSection.Instance.Cache.UserTimeout;
        }
    }
}
