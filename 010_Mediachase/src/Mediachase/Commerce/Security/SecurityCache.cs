namespace Mediachase.Commerce.Security
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using EPiServer.Framework.Cache;
    using EPiServer.ServiceLocation;

    using Mediachase.Commerce.Engine.Caching;
    using Mediachase.Commerce.Extensions;
    using Mediachase.Commerce.Security.Internal;

    /// <summary>
    /// Represents the security cache class.
    /// </summary>
    public sealed class SecurityCache
    {
        #region Public Methods and Operators

        /// <summary>
        /// Creates the cache key.
        /// </summary>
        /// <param name="keys">The keys.</param>
        /// <returns>Cache key.</returns>
        public static string CreateCacheKey(params string[] keys)
        {
            // Every key starts with CachePrefix, so the entries it names fall under the same
            // prefix that Clear works from.
            return CacheHelper.CreateCacheKey(CachePrefix, keys);
        }

        /// <summary>
        /// Clears all permissions cached.
        /// </summary>
        public static void Clear()
        {
            // Removing the prefix key invalidates every entry that lists it as a master key, and
            // all entries inserted here include RootKeys.
            Cache.Service.Remove(CachePrefix);
        }

        /// <summary>
        /// Removes the cache for specified "key"
        /// </summary>
        /// <param name="key">Cache key to remove</param>
        public static void Remove(string key)
        {
            Cache.Service.Remove(key);
        }

        /// <summary>
        /// Reads the through.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="masterKeys">The security keys which linked with this data.</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="load">The load.</param>
        /// <returns>Found cached entry or a new entry created from the load method.</returns>
        public static T ReadThrough<T>(string key, IEnumerable<string> masterKeys, TimeSpan timeout, Func<T> load)
            where T : class
        {
            // When caching is disabled, load runs on every call and nothing is stored. A null
            // masterKeys still links the entry to RootKeys so Clear reaches it.
            return _options.Service.IsCacheEnabled()
                       ? Cache.Service.ReadThrough(key, masterKeys == null ? RootKeys : RootKeys.Concat(masterKeys), timeout, load)
                       : load();
        }

        /// <summary>
        /// Insert the specified data to cache.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="timeout">The timeout.</param>
        public static void Insert(string key, object value, TimeSpan timeout)
        {
            if (_options.Service.IsCacheEnabled())
            {
                // Sliding timeout: each access extends the entry's lifetime. When caching is
                // disabled the value is dropped silently.
                Cache.Service.Insert(key, value, new CacheEvictionPolicy(timeout, CacheTimeoutType.Sliding, null, RootKeys));
            }
        }

        /// <summary>
        /// Gets the specified data from cache.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>Cached value or null if the cache is empty.</returns>
        public static object Get(string key)
        {
            // Returns null when caching is disabled, the same as a cache miss, so callers cannot
            // tell the two apart.
            return _options.Service.IsCacheEnabled() ? Cache.Service.Get(key) : null;
        }

        #endregion

        #region Fields

        private const string CachePrefix = "calretec-security";

        /// <summary>
        /// Passed as master keys on every insert, which is what lets Clear evict all security
        /// entries at once.
        /// </summary>
        private static readonly string[] RootKeys = new[] { CachePrefix };

        private static Injected<ISynchronizedObjectInstanceCache> Cache = default(Injected<ISynchronizedObjectInstanceCache>);

        private static Injected<SecurityOptions> _options = default(Injected<SecurityOptions>);

        #endregion
    }
}
