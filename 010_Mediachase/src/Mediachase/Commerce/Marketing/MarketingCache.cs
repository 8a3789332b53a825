using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Engine.Caching;
using Mediachase.Commerce.Extensions;

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// Caching helper class for commerce framework.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public static class MarketingCache
    {
        /// <summary>
        /// RootKeys reads CachePrefix safely only because it is a const; a static readonly declared
        /// below would still be null here. Every entry written through this class depends on this
        /// master key.
        /// </summary>
        private static readonly string[] RootKeys = { CachePrefix };
        private static readonly Injected<ISynchronizedObjectInstanceCache> Cache;
        private const string CachePrefix = "calretec-mktg";

        /// <summary>
        /// Creates a cache key for the given key parts.
        /// </summary>
        /// <param name="keys">The key parts to use in cache key creation.</param>
        /// <returns>A cache key.</returns>
        public static string CreateCacheKey(params string[] keys)
        {
            return CacheHelper.CreateCacheKey(CachePrefix, keys);
        }

        /// <summary>
        /// Remove all marketing cache
        /// </summary>
        public static void Clear()
        {
            // Removing the master key evicts every entry that lists it as a dependency, which
            // covers all entries written by Insert and ReadThrough.
            Cache.Service.Remove(CachePrefix);
        }

        /// <summary>
        /// Deletes the given key from cache.
        /// </summary>
        /// <param name="key">The key.</param>
        public static void Remove(string key)
        {
            Cache.Service.Remove(key);
        }

        /// <summary>
        /// Reads the specified key from cache.
        /// </summary>
        /// <typeparam name="T">Type of the value</typeparam>
        /// <param name="key">The cache key.</param>
        /// <param name="masterKeys">The master cache keys</param>
        /// <param name="timeout">The timeout of the cache.</param>
        /// <param name="load">The load function if the key not found in cache. The result of the function will be saved in cache.</param>
        /// <returns>The result of cache or from the loading function if the key not found in cache.</returns>
        public static T ReadThrough<T>(string key, IEnumerable<string> masterKeys, TimeSpan timeout, Func<T> load) where T : class
        {
            // With caching disabled, load runs on every call and its result is never stored.
            if (!MarketingConfiguration.Instance.CacheConfig.IsEnabled)
            {
                return load();
            }

            // The root key is always included, so Clear also evicts entries with caller-supplied
            // master keys; a null masterKeys yields the root key alone.
            return Cache.Service.ReadThrough(
                key,
                masterKeys == null ? RootKeys : RootKeys.Concat(masterKeys),
                timeout,
                load);
        }

        /// <summary>
        /// Inserts the specified key and value to cache.
        /// </summary>
        /// <param name="key">The cache key.</param>
        /// <param name="value">The cache value.</param>
        /// <param name="timeout">The timeout of the cache.</param>
        public static void Insert(string key, object value, TimeSpan timeout)
        {
            if (!MarketingConfiguration.Instance.CacheConfig.IsEnabled)
            {
                return;
            }

            // Sliding timeout: each access restarts the clock. With 10 minutes and a read every 5,
            // the entry never expires.
            var policy = new CacheEvictionPolicy(timeout, CacheTimeoutType.Sliding, null, RootKeys);
            Cache.Service.Insert(key, value, policy);
        }

        /// <summary>
        /// Gets the value of the specified key from the cache.
        /// </summary>
        /// <param name="key">The cache key</param>
        /// <returns>Either value of the retrieved object or null if the object is not found.</returns>
        public static object Get(string key)
        {
            // Returns null when disabled, the same as a miss, so callers take their loading path.
            if (!MarketingConfiguration.Instance.CacheConfig.IsEnabled)
            {
                return null;
            }

            return Cache.Service.Get(key);
        }

        /// <summary>
        /// Gets the lock instance of the specified key from the cache.
        /// </summary>
        /// <param name="key">The cache key</param>
        public static object GetLock(string key)
        {
            if (!MarketingConfiguration.Instance.CacheConfig.IsEnabled)
            {
                // A fresh object on each call gives no mutual exclusion between callers while
                // caching is disabled.
                return new object();
            }

            return CacheHelper.GetLock(key);
        }
    }
}
