using System;
using System.Collections;

using System.Collections.Generic;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Provides easy to use caching functionality which use the cache storages.
	/// </summary>
	public static class DataCache
	{
		#region Constants

		/// <summary>
		/// Every category, user and key resolves to this single provider, so all cached data lives
		/// in one store.
		/// </summary>
		private static WebAppDataCacheStorageProvider _tempProvider = new WebAppDataCacheStorageProvider();

		/// <summary>
		/// Cache category for global items
		/// </summary>
		public const string GlobalCategory = "Global";
		/// <summary>
		/// User ID for items which are not linked to the user
		/// </summary>
		public const string EmptyUser = "";

		#endregion

		#region Add

		/// <summary>
		/// Adds the specified value to the Global cache.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public static void Add(string key, object value)
		{
			Add(GlobalCategory, null, EmptyUser, key, value);
		}

		/// <summary>
		/// Adds the specified value to the cache.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <param name="fileDiscriptors">The file discriptors.</param>
		/// <param name="userId">The user id.</param>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public static void Add(string category, IEnumerable<FileDescriptor> fileDiscriptors, string userId, string key, object value)
		{
            // Null arguments are rejected here so that providers never receive them.
            if (category == null)
                throw new ArgumentNullException("category");

            if (userId == null)
                throw new ArgumentNullException("userId");

            if (key == null)
                throw new ArgumentNullException("key");

            DataCacheStorageProvider provider = FindProvider(category, userId, key);

            // FindProvider always returns the shared provider in this code, so this check never
            // skips the add.
            if (provider != null)
                provider.Add(category, fileDiscriptors, userId, key, value);
		}
		#endregion

		#region GetValue
		/// <summary>
		/// Gets the value from the cache.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		public static object GetValue(string key)
		{
			return GetValue(GlobalCategory, DataCache.EmptyUser, key);
		}

		/// <summary>
		/// Gets the value from the cache.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <param name="userId">The user id.</param>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		public static object GetValue(string category, string userId, string key)
		{
            if (category == null)
                throw new ArgumentNullException("category");

            if (userId == null)
                throw new ArgumentNullException("userId");

            if (key == null)
                throw new ArgumentNullException("key");

            DataCacheStorageProvider provider = FindProvider(category, userId, key);

            // While a DisableDataCacheScope is active, reads return null as a miss, but writes and
            // removals still reach the provider.
            if (provider != null && !DisableDataCacheScope.IsActive)
                return provider.GetValue(category, userId, key);

            return null;
		}
		#endregion

		/// <summary>
		/// Tries to get cached value, and returns true if succeeded.
		/// </summary>
		/// <typeparam name="T">The type of cached item.</typeparam>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static bool TryGetValue<T>(string key, out T value)
		{
            return TryGetValue<T>(GlobalCategory, DataCache.EmptyUser, key, out value);
		}

		/// <summary>
		/// Tries to get cached value, and returns true if succeeded.
		/// </summary>
		/// <typeparam name="T">The type of cached item.</typeparam>
		/// <param name="category">The category.</param>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static bool TryGetValue<T>(string category, string key, out T value)
		{
			return TryGetValue<T>(category, DataCache.EmptyUser, key, out value);
		}

		/// <summary>
		/// Tries to get cached value, and returns true if succeeded.
		/// </summary>
		/// <typeparam name="T">he type of cached item.</typeparam>
		/// <param name="category">The category.</param>
		/// <param name="userId">The user id.</param>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static bool TryGetValue<T>(string category, string userId, string key, out T value)
		{
            if (category == null)
                throw new ArgumentNullException("category");

            if (userId == null)
                throw new ArgumentNullException("userId");

            if (key == null)
                throw new ArgumentNullException("key");

            DataCacheStorageProvider provider = FindProvider(category, userId, key);

            if (provider != null && !DisableDataCacheScope.IsActive)
            {
                object result = provider.GetValue(category, userId, key);
                // A stored value of another type, or a stored null, counts as a miss, and value
                // gets default(T).
                if (result is T)
                {
                    value = (T)result;
                    return true;
                }
            }

			value = default(T);
			return false;
		}

		#region Public Remove Methods

		/// <summary>
		/// Removes the all cached data
		/// </summary>
		public static void RemoveAll()
		{
            // Clears every provider, which here is only the shared one.
            foreach (DataCacheStorageProvider provider in GetProviders())
                provider.RemoveAll();
		}

		/// <summary>
		/// Removes the all cached data in specified category
		/// </summary>
		/// <param name="category">The category.</param>
		public static void RemoveByCategory(string category)
		{
            if (category == null)
                throw new ArgumentNullException("category");

            foreach (DataCacheStorageProvider provider in GetProviders())
                provider.RemoveByCategory(category);
		}

		/// <summary>
		/// Removes the all cached data of specified user
		/// </summary>
		public static void RemoveByUser(string userId)
		{
            if (userId == null)
                throw new ArgumentNullException("userId");

            foreach (DataCacheStorageProvider provider in GetProviders())
                provider.RemoveByUser(userId);
		}

        /// <summary>
        /// Removes the specified cached item.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="key">The key.</param>
        public static void Remove(string category, string userId, string key)
        {
            if (category == null)
                throw new ArgumentNullException("category");

            if (userId == null)
                throw new ArgumentNullException("userId");

            if (key == null)
                throw new ArgumentNullException("key");

            DataCacheStorageProvider provider = FindProvider(category, userId, key);

            if (provider != null)
                provider.Remove(category, userId, key);
        }

		#endregion

		#region Helper Methods

		/// <summary>
		/// Ignores its arguments: every lookup goes to the same provider.
		/// </summary>
		private static DataCacheStorageProvider FindProvider(string category, string userId, string key)
		{
			return _tempProvider;
		}

		private static DataCacheStorageProvider[] GetProviders()
		{
			return new DataCacheStorageProvider[] 
			{
				_tempProvider
			};
		}
		#endregion
	}
}
