using System;
using System.Collections.Generic;
using EPiServer.Framework.Cache;

namespace Mediachase.Commerce.Extensions
{
    /// <summary>
    /// Provides extension operations of CMS object cache instance.
    /// </summary>
    public static class ObjectInstanceCacheExtensions
    {
        /// <summary>
        /// Gets the CMS cached item.
        /// </summary>
        /// <typeparam name="T">The type of the CMS cached item.</typeparam>
        /// <param name="cache">The CMS object cache instance.</param>
        /// <param name="cacheKey">The cache key.</param>
        /// <param name="masterKeys">The master keys.</param>
        /// <param name="duration">The sliding expiration timeout.</param>
        /// <param name="load">The load function.</param>
        /// <returns>The CMS cached item.</returns>
        public static T ReadThrough<T>(this IObjectInstanceCache cache, string cacheKey, IEnumerable<string> masterKeys, TimeSpan duration, Func<T> load) where T : class
        {
            // Always goes through the cache; use the overload below to bypass it.
            return cache.ReadThrough(true, cacheKey, masterKeys, duration, load);
        }

        /// <summary>
        /// Gets the CMS cached item.
        /// </summary>
        /// <typeparam name="T">The type of the CMS cached item.</typeparam>
        /// <param name="cache">The CMS object cache instance.</param>
        /// <param name="useCache">Use cache or no.</param>
        /// <param name="cacheKey">The cache key.</param>
        /// <param name="masterKeys">The master keys.</param>
        /// <param name="duration">The sliding expiration timeout.</param>
        /// <param name="load">The load function.</param>
        /// <returns>The CMS cached item.</returns>
        public static T ReadThrough<T>(
            this IObjectInstanceCache cache,
            bool useCache,
            string cacheKey,
            IEnumerable<string> masterKeys,
            TimeSpan duration,
            Func<T> load) where T : class
        {
            // Bypassing the cache calls load on every call and stores nothing.
            if (!useCache)
            {
                return load();
            }

            // The policy factory is only invoked when a value is loaded; expiry is sliding, so
            // each read extends the lifetime, and removing any master key evicts the item.
            return cache.ReadThrough(cacheKey,
                load,
                () => new CacheEvictionPolicy(
                    duration,
                    CacheTimeoutType.Sliding,
                    null,
                    masterKeys));
        }
    }
}
