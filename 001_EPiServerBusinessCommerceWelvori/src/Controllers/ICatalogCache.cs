using System;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    /// <summary>
    /// Resposible for caching a catalog object.
    /// </summary>
    public interface ICatalogCache
    {
        /// <summary>
        /// Creates a cache key from specified keys.
        /// </summary>
        /// <param name="keys">The keys.</param>
        /// <returns>A cache key.</returns>
        string CreateCacheKey(params string[] keys);
        /// <summary>
        /// Gets a specified cached item.
        /// </summary>
        /// <param name="key">The key of the item.</param>
        /// <returns>A cached item by key.</returns>
        object GetItem(string key);
        /// <summary>
        /// Inserts the specified key and data to the cache.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="dataToStore">The data to store.</param>
        /// <param name="cacheTimeSpan">The cache time span.</param>
        void Insert(string key, object dataToStore, TimeSpan cacheTimeSpan);
    }
}
