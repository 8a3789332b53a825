namespace Mediachase.Commerce.Customers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using EPiServer.Framework.Cache;
    using EPiServer.ServiceLocation;

    using Mediachase.Commerce.Customers.Internal;
    using Mediachase.Commerce.Engine.Caching;
    using Mediachase.Commerce.Extensions;

    /// <summary>
    /// The cache of customer reads: contacts, organizations, addresses and credit cards. Every entry depends on the
    /// root key, so <see cref="Clear"/> empties them all.
    /// </summary>
    public sealed class CustomersCache
    {
        #region Public Methods and Operators

        public static string CreateCacheKey(params string[] keys)
        {
            return CacheHelper.CreateCacheKey(CachePrefix, keys);
        }

        public static void Clear()
        {
            Cache.Service.Remove(CachePrefix);
        }

        public static T ReadThrough<T>(string key, IEnumerable<string> masterKeys, TimeSpan timeout, Func<T> load)
            where T : class
        {
            // When caching is disabled, load runs on every call and nothing is stored.
            return _options.Service.IsCacheEnabled()
                       ? Cache.Service.ReadThrough(key, masterKeys == null ? RootKeys : RootKeys.Concat(masterKeys), timeout, load)
                       : load();
        }

        #endregion

        #region Fields

        private const string CachePrefix = "calretec-customers";

        private static readonly string[] RootKeys = new[] { CachePrefix };

        private static Injected<ISynchronizedObjectInstanceCache> Cache = default(Injected<ISynchronizedObjectInstanceCache>);

        private static Injected<CustomerOptions> _options = default(Injected<CustomerOptions>);

        #endregion
    }
}
