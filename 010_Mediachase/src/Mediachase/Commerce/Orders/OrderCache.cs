using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Engine.Caching;
using Mediachase.Commerce.Extensions;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// The cache of the order system's look-ups (pick lists, statuses, reasons, locks). Every entry
    /// depends on one root key, so <see cref="Clear"/> empties it all; with
    /// <see cref="OrderCacheOptions.UseCache"/> off nothing is kept.
    /// </summary>
    public static class OrderCache
    {
        private const string CachePrefix = "calretec-order";
        private static readonly string[] RootKeys = { CachePrefix };
        private static readonly Injected<ISynchronizedObjectInstanceCache> Cache;
        private static readonly Injected<OrderOptions> Options;

        private static bool IsEnabled => Options.Service.Cache.UseCache;

        public static string CreateCacheKey(params string[] keys)
        {
            return CacheHelper.CreateCacheKey(CachePrefix, keys);
        }

        public static void Clear()
        {
            Cache.Service.Remove(CachePrefix);
        }

        public static void Remove(string key)
        {
            Cache.Service.Remove(key);
        }

        public static T ReadThrough<T>(string key, IEnumerable<string> masterKeys, TimeSpan timeout, Func<T> load) where T : class
        {
            if (!IsEnabled)
            {
                return load();
            }

            return Cache.Service.ReadThrough(key, masterKeys == null ? RootKeys : RootKeys.Concat(masterKeys), timeout, load);
        }

        public static void Insert(string key, object value, TimeSpan timeout)
        {
            Insert(key, value, null, timeout);
        }

        /// <summary>
        /// Keeps the value until it goes unread for the timeout or one of the master keys, or the root
        /// key, is removed.
        /// </summary>
        public static void Insert(string key, object value, IEnumerable<string> masterKeys, TimeSpan timeout)
        {
            if (!IsEnabled)
            {
                return;
            }

            var policy = new CacheEvictionPolicy(timeout, CacheTimeoutType.Sliding, null, masterKeys == null ? RootKeys : RootKeys.Concat(masterKeys));
            Cache.Service.Insert(key, value, policy);
        }

        public static object Get(string key)
        {
            return IsEnabled ? Cache.Service.Get(key) : null;
        }

        /// <summary>
        /// Gets the object to lock on while the entry of the key is read and written.
        /// </summary>
        public static object GetLock(string key)
        {
            return CacheHelper.GetLock(key);
        }
    }
}
