using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EPiServer.DataAccess;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Engine.Caching;
using Mediachase.Commerce.Extensions;
using Mediachase.Data.Provider;
using Mediachase.Data.Provider.Internal;
using Mediachase.Data.Provider.Internal.Extensions;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Caching proxy.
    /// </summary>
    public sealed class CatalogCache
    {
        /// <summary>
        /// Every catalog key starts with this prefix, with the language name appended directly, so
        /// "en" gives a prefix of "calretec-ctlgen".
        /// </summary>
        private const string CachePrefix = "calretec-ctlg";

        /// <summary>
        /// Every entry inserted here depends on the master root key, so removing that key evicts
        /// all catalog data at once.
        /// </summary>
        private static readonly string[] RootKeys = { MasterCacheKeys.RootKey };

        private static Injected<ISynchronizedObjectInstanceCache> Cache;

        private static Injected<CatalogOptions> _catalogOptions;

        /// <summary>
        /// The keys stored through this class, so that <see cref="RemoveByPattern"/> can find them.
        /// </summary>
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, bool> StoredKeys = new System.Collections.Concurrent.ConcurrentDictionary<string, bool>();

        /// <summary>
        /// Creates the cache key.
        /// </summary>
        /// <param name="keys">The keys.</param>
        /// <returns>A cache key.</returns>
        public static string CreateCacheKey(params string[] keys)
        {
            return CreateLocalizedCacheKey(null, keys);
        }

        /// <summary>
        /// Creates the cache key.
        /// </summary>
        /// <param name="key">The key for cache entry.</param>
        /// <returns>A cache key.</returns>
        public static string CreateCacheKey(string key)
        {
            return CreateLocalizedCacheKey(null, key);
        }

        /// <summary>
        /// Creates the cache key.
        /// </summary>
        /// <param name="key1">The first cache key.</param>
        /// <param name="key2">The second cache key.</param>
        /// <returns>A cache key.</returns>
        public static string CreateCacheKey(string key1, string key2)
        {
            return CreateLocalizedCacheKey(null, key1, key2);
        }

        /// <summary>
        /// Creates the cache key.
        /// </summary>
        /// <param name="key1">The first cache key.</param>
        /// <param name="key2">The second cache key.</param>
        /// <param name="key3">The third cache key.</param>
        /// <returns>A cache key.</returns>
        public static string CreateCacheKey(string key1, string key2, string key3)
        {
            return CreateLocalizedCacheKey(null, key1, key2, key3);
        }

        /// <summary>
        /// Creates the cache key.
        /// </summary>
        /// <param name="culture">The culture info.</param>
        /// <param name="keys">The keys.</param>
        /// <returns>A cache key.</returns>
        public static string CreateCacheKey(CultureInfo culture, params string[] keys)
        {
            // Null and invariant culture both map to the same unlocalized key, so they share cache
            // entries.
            return CreateLocalizedCacheKey(culture == null || CultureInfo.InvariantCulture.Equals(culture) ? null : culture.Name, keys);
        }

        /// <summary>
        /// Create a cache key from a language name and several other keys.
        /// </summary>
        public static string CreateLocalizedCacheKey(string language, params string[] keys)
        {
            return CacheHelper.CreateCacheKey(CachePrefix + language, keys);
        }

        /// <summary>
        /// Create a cache key from a language name and several other keys.
        /// </summary>
        public static string CreateLocalizedCacheKey(string language, string key)
        {
            return CacheHelper.CreateCacheKey(CachePrefix + language, key);
        }

        /// <summary>
        /// Create a cache key from a language name and several other keys.
        /// </summary>
        public static string CreateLocalizedCacheKey(string language, string key1, string key2)
        {
            return CacheHelper.CreateCacheKey(CachePrefix + language, key1, key2);
        }

        /// <summary>
        /// Create a cache key from a language name and several other keys.
        /// </summary>
        public static string CreateLocalizedCacheKey(string language, string key1, string key2, string key3)
        {
            return CacheHelper.CreateCacheKey(CachePrefix + language, key1, key2, key3);
        }

        /// <summary>
        /// Clears the current cache.
        /// </summary>
        public static void Clear()
        {
            // Clear data
            Cache.Service.RemoveLocal(MasterCacheKeys.RootKey);
        }

        /// <summary>
        /// Clears the current cache remotely.
        /// </summary>
        internal static void ClearRemote()
        {
            // Only other servers are told to drop the root key; the local copy is left as is.
            Cache.Service.RemoveRemote(MasterCacheKeys.RootKey);
        }

        /// <summary>
        /// Removes the specified key from the cache.
        /// </summary>
        /// <param name="key">The key.</param>
        public static void Remove(string key)
        {
            Cache.Service.Remove(key);
        }

        /// <summary>
        /// Removes from the cache every key stored through this class that matches the regular expression.
        /// </summary>
        /// <param name="pattern">The regular expression.</param>
        public static void RemoveByPattern(string pattern)
        {
            var regex = new System.Text.RegularExpressions.Regex(pattern);
            foreach (var key in StoredKeys.Keys.Where(k => regex.IsMatch(k)).ToList())
            {
                Remove(key);
                StoredKeys.TryRemove(key, out _);
            }
        }

        /// <summary>
        /// Gets data of type T from cache.
        /// </summary>
        /// <typeparam name="T">Type of data in the cache</typeparam>
        /// <param name="key">The cache key.</param>
        /// <param name="masterKeys">The master keys.</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="load">The load.</param>
        /// <returns>Cached data</returns>
        public static T ReadThrough<T>(string key, IEnumerable<string> masterKeys, TimeSpan timeout, Func<T> load)
          where T : class
        {
            // With caching turned off the loader runs on every call and nothing is stored.
            if (!_catalogOptions.Service.Cache.UseCache)
            {
                return load();
            }
            StoredKeys[key] = true;
            return Cache.Service.ReadThrough(key, PrependRootKey(masterKeys), timeout, load);
        }

        /// <summary>
        /// Return the object from cache if exists. Null otherwise.
        /// </summary>
        /// <typeparam name="T">Type of the cached item.</typeparam>
        /// <param name="readMode">Caching mode</param>
        /// <param name="key">Unique key used to retreive object from cache.</param>
        /// <param name="masterKeys">The master keys.</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="load">The load.</param>
        /// <returns>
        /// Return the object from cache if exists. Null otherwise.
        /// </returns>
        public static T ReadThrough<T>(ReadMode readMode, string key, IEnumerable<string> masterKeys, TimeSpan timeout, Func<T> load)
            where T : class
        {
            // This overload does not check UseCache, so it reads and writes the cache even when
            // caching is turned off.
            StoredKeys[key] = true;
            return Cache.Service.ReadThrough(readMode, key, load, PrependRootKey(masterKeys), timeout);
        }

        /// <summary>
        /// Adds the given key and value with the given sliding timeout
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="timeout">The timeout.</param>
        public static void Insert(string key, object value, TimeSpan timeout)
        {
            Insert(key, value, null, timeout);
        }

        /// <summary>
        /// Adds the given key and value with the given sliding timeout
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="masterKeys">The master keys.</param>
        /// <param name="timeout">The timeout.</param>
        public static void Insert(string key, object value, IEnumerable<string> masterKeys, TimeSpan timeout)
        {
            if (_catalogOptions.Service.Cache.UseCache)
            {
                // Sliding expiry: each read pushes the eviction time back by the full timeout.
                var policy = new CacheEvictionPolicy(timeout, CacheTimeoutType.Sliding, null, PrependRootKey(masterKeys));
                StoredKeys[key] = true;
                Cache.Service.Insert(key, value, policy);
            }
        }

        /// <summary>
        /// Gets the value of the given key.
        /// </summary>
        /// <param name="key">The key.</param>
        public static object Get(string key)
        {
            // With caching turned off this always reports a miss.
            if (!_catalogOptions.Service.Cache.UseCache)
            {
                return null;
            }
            return Cache.Service.Get(key);
        }

        /// <summary>
        /// Prepends the root key to the given collection of master keys.
        /// </summary>
        /// <param name="masterKeys">The master keys.</param>
        /// <returns>Cache keys appended with given master keys.</returns>
        private static IEnumerable<string> PrependRootKey(IEnumerable<string> masterKeys)
        {
            // A null set of master keys still yields a dependency on the root key.
            if (masterKeys == null)
            {
                return RootKeys;
            }

            return RootKeys.Concat(masterKeys);
        }

        internal static string GetAssetCacheKey(string assetKey)
        {
            return CreateCacheKey("catalog-relation-asset", assetKey);
        }
    }

    /// <summary>
    /// Expiry times per kind of catalog data; a value only applies where the code that caches that
    /// data reads it.
    /// </summary>
    public class CatalogCacheOptions
    {
        public bool UseCache
        {
            // When false, the cache helpers above skip storing and reading, except the ReadThrough
            // overload that takes a read mode.
            get; set;
        } = true;

        public TimeSpan ContentVersionCacheExpiration
        {
            get; set;
        } = TimeSpan.FromMinutes(10);

        public TimeSpan CollectionCacheExpiration
        {
            get; set;
        } = TimeSpan.FromMinutes(15);

        public TimeSpan EntryCacheExpiration
        {
            get; set;
        } = TimeSpan.FromMinutes(15);

        public TimeSpan NodeCacheExpiration
        {
            get; set;
        } = TimeSpan.FromMinutes(15);

        public TimeSpan CurrencyCacheExpiration
        {
            get; set;
        } = TimeSpan.FromHours(1);

        public TimeSpan IdentityResolverCacheExpiration
        {
            get; set;
        } = TimeSpan.FromMinutes(10);

        public TimeSpan InventoryCacheExpiration
        {
            get; set;
        } = TimeSpan.FromMinutes(5);

        public TimeSpan PriceCacheExpiration
        {
            get; set;
        } = TimeSpan.FromMinutes(10);

        public TimeSpan PriceDetailsCacheExpiration
        {
            get; set;
        } = TimeSpan.FromMinutes(10);
    }
}
