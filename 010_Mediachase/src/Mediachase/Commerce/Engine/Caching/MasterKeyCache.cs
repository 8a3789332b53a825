using System;
using System.Web;
using System.Web.Caching;

namespace Mediachase.Commerce.Engine.Caching
{
    /// <summary>
    /// Represents a cache that can invalidate several related cache entries by clearing a master key
    /// </summary>
    internal class MasterKeyCache
    {
        private static readonly object _masterObject = new object();
        private string[] _masterKey;
        private Cache _cache;

        /// <summary>
        /// Creates a new instance of <see cref="MasterKeyCache"/>
        /// </summary>
        /// <param name="masterKey">
        /// The master key that will be used to invalidate related cache entries
        /// </param>
        /// <param name="enabled">
        /// Should be set to <c>true</c> to enable caching, otherwise all cache methods will not have access to the cache
        /// </param>
        public MasterKeyCache(string masterKey, bool enabled)
        {
            this._masterKey = new[] { masterKey };

            if (enabled)
            {
                // Outside a request HttpContext.Current is null, so the application-wide
                // HttpRuntime.Cache is used instead.
                this._cache = HttpContext.Current == null ? HttpRuntime.Cache : HttpContext.Current.Cache;
            }
            else
            {
                this._cache = null;
            }

            // The master entry must exist before any Insert, or dependent entries would be dropped
            // immediately. Calling Clear here also invalidates entries left by an earlier instance
            // using the same master key.
            this.Clear();
        }

        /// <summary>
        /// Invalidates the cache
        /// </summary>
        public void Clear()
        {
            if (this._cache != null)
            {
                // Re-inserting the master key replaces its entry, which the cache treats as a
                // change and so evicts every item whose dependency lists this key. NotRemovable
                // keeps memory pressure from evicting it and silently dropping all related
                // entries.
                this._cache.Insert(_masterKey[0], _masterObject, null, Cache.NoAbsoluteExpiration, Cache.NoSlidingExpiration, CacheItemPriority.NotRemovable, null);
            }
        }

        /// <summary>
        /// Removes an item from the cache
        /// </summary>
        /// <param name="key">
        /// The cache key of the item
        /// </param>
        public void Remove(string key)
        {
            if (this._cache != null)
            {
                // Removing the master key itself would make later inserts fail their dependency,
                // so it is refreshed instead, which still drops all related entries.
                if (string.Equals(key, _masterKey[0], StringComparison.Ordinal))
                {
                    this.Clear();
                }
                else
                {
                    this._cache.Remove(key);
                }
            }
        }

        /// <summary>
        /// Inserts or updates an item in the cache.
        /// </summary>
        /// <param name="key">
        /// The cache key of the item.
        /// </param>
        /// <param name="value">
        /// The value of the item.
        /// </param>
        /// <param name="duration">
        /// The time span of the cache entry.
        /// </param>
        /// <param name="dependency">
        /// Optional - a cache dependency.
        /// </param>
        /// <param name="priority">
        /// The cache item priority.
        /// </param>
        /// <param name="callback">
        /// Optional - a delegate that will be called when the item is removed from the cache.
        /// </param>
        public void Insert(string key, object value, TimeSpan duration, CacheDependency dependency = null, CacheItemPriority priority = CacheItemPriority.Normal, CacheItemRemovedCallback callback = null)
        {
            if (this._cache != null)
            {
                // Each entry depends on the master key plus any caller dependency through the
                // aggregate constructor. If the master key is missing at insert time, the
                // dependency reports changed at once and the item is not kept.
                this._cache.Insert(key, value, new CacheDependency(null, this._masterKey, dependency), DateTime.Now.Add(duration), Cache.NoSlidingExpiration, priority, callback);
            }
        }

        /// <summary>
        /// Gets an item from the cache
        /// </summary>
        /// <param name="key">
        /// The cache item's key
        /// </param>
        /// <returns>
        /// The cache item if it is found, otherwise <c>null</c>.
        /// </returns>
        public object Get(string key)
        {
            return this._cache != null ? this._cache.Get(key) : null;
        }

        /// <summary>
        /// Executes a delegate that might load the requested cache entry.
        /// </summary>
        /// <typeparam name="T">The type of the cache entry.</typeparam>
        /// <param name="cacheKey">The cache key of the entry.</param>
        /// <param name="duration">Duration of cache entry if it was not already present in the cache.</param>
        /// <param name="load">Delegate to call if the entry is not already present in the cache.</param>
        /// <returns>The value of the cache item.</returns>
        public T ExecuteThroughCache<T>(string cacheKey, TimeSpan duration, Func<T> load) where T : class
        {
            // A cached value of another type is treated as a miss and reloaded.
            var result = Get(cacheKey) as T;

            if (result == null)
            {
                result = load();
                // Null results are not cached, so a load returning null runs again on every call.
                if (result != null)
                {
                    Insert(cacheKey, result, duration, null);
                }
            }

            return result;
        }
    }
}
