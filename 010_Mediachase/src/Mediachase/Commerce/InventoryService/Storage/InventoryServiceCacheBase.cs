using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Internal;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.InventoryService.Storage
{
	/// <summary>
	/// A simple wrapper for reading/writing from the cache. All the cache logic for the service is in this class.
	/// </summary>
	[ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
	internal partial class InventoryServiceCacheBase
	{
		private CatalogOptions _catalogOptions;

		/// <summary>
		/// Key parts are joined with '$'. A '#' or '$' inside a string part is escaped with '#', so
		/// a code that contains '$' cannot fake a part boundary.
		/// </summary>
		private const char _separatorChar = '$';
		private const char _escapeChar = '#';
		/// <summary>
		/// This limits the combined count of entry codes, warehouse codes and keys in one key set.
		/// Above it no key is built and the query is not cached.
		/// </summary>
		private const int _maximumCollectionKeyLength = 100;
		private static readonly string _escapedSeparator = new string(new[] { _escapeChar, _separatorChar });
		private static readonly string _escapedEscape = new string(new[] { _escapeChar, _escapeChar });
		/// <summary>
		/// An empty string part is written as "$#0". AppendStringPart has already written its own
		/// separator, so the full part reads "$$#0". Escaping only ever puts '#' before '#' or '$',
		/// so this marker cannot come from a non-empty value.
		/// </summary>
		private static readonly string _separatorAndEmptyString = new string(new[] { _separatorChar, _escapeChar, '0' });

		/// <summary>
		/// A reference to the CALRETEC Object Cache instance.
		/// </summary>
		protected readonly ISynchronizedObjectInstanceCache _cache;

		/// <summary>
		/// The common key portion for all cached objects related to this base type.
		/// </summary>
		protected static readonly string _cachePrefix = "EP:CALRETEC:IS:";

        /// <summary>
        /// Master key that, when invalidated, will invalidate all InventoryBase records.
        /// </summary>
        protected static readonly string _masterKey = _cachePrefix + "*";

		/// <summary>
		/// A key to invalidate complicated query cache.  
		/// This is necessary since there are many possible key combinations 
		/// and we can't keep track of all of these in a single AllItemsKey.
		/// </summary>
		protected static readonly string _complicatedMasterKey = _cachePrefix + "C:*";

        /// <summary>
        /// A key to invalidate all inventories (including complicated queries)
        /// </summary>
        protected static readonly string _allInventoryKey = _cachePrefix + "ALL";

		public InventoryServiceCacheBase(ISynchronizedObjectInstanceCache cache, CatalogOptions catalogOptions)
		{
			_cache = cache;
			_catalogOptions = catalogOptions;

			// A new policy is built for each insert. Query results hang on both master keys, so
			// either ClearInventoryCache or Invalidate drops them.
			_getEvictionPolicy = () => new CacheEvictionPolicy(_catalogOptions.Cache.InventoryCacheExpiration, CacheTimeoutType.Sliding,
				masterKeys: new[] { _masterKey, _complicatedMasterKey });
		}


		/// <summary>
		/// When this property is true, caches will not be checked on reads. (Writes to either type of cache will be unaffected.)
		/// </summary>
		public bool SkipCacheOnRead
		{
			get; set;
		}

		/// <summary>
		/// Creates the eviction policy used when inserting read-through results.
		/// </summary>
		private readonly Func<CacheEvictionPolicy> _getEvictionPolicy;


		/// <summary>
		/// Reads the item through.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="reader">The reader.</param>
		/// <param name="cacheKey">The cache key.</param>
		/// <returns>T.</returns>
		/// <remarks>
		/// If the cacheKey is null, don't cache the thing.
		/// </remarks>
		protected T ReadThrough<T>(Func<T> reader, string cacheKey)
			where T : class
		{
			T returnValue;

			bool useCache = _catalogOptions.IsCacheEnabled();
			// A null key is what CreateCacheKey returns for key sets it will not track, so the
			// result is read but never stored.
			if (cacheKey == null)
				returnValue = reader();
			else if (!SkipCacheOnRead && useCache)
				returnValue = _cache.ReadThrough(cacheKey, reader, _getEvictionPolicy);
			else
			{
				// With SkipCacheOnRead set, the reader always runs, but its fresh result still
				// replaces the cached copy while caching is enabled.
				returnValue = reader();
				if (useCache)
					_cache.Insert(cacheKey, returnValue, _getEvictionPolicy());
			}

			return returnValue;
		}

		/// <summary>
		/// Loads the inventory. Tries the cache first, and loads and caches the entries that are not there.
		/// </summary>
		/// <param name="catalogEntryCodes"></param>
		/// <param name="loadFunc"></param>
		/// <returns></returns>
		protected IList<InventoryRecord> LoadInventory(IEnumerable<string> catalogEntryCodes, Func<IEnumerable<string>, IList<InventoryRecord>> loadFunc)
		{
			var returnValue = new List<InventoryRecord>();
			var selectionToLoad = new HashSet<string>();
			bool useCache = _catalogOptions.IsCacheEnabled();
			if (useCache)
			{
				foreach (var code in catalogEntryCodes)
				{
					var inventory = _cache.Get(GetCacheKey(code)) as IList<InventoryRecord>;
					if (inventory != null)
					{
						returnValue.AddRange(inventory);
					}
					else
					{
						selectionToLoad.Add(code);
					}
				}
			}
			else
			{
				selectionToLoad = new HashSet<string>(catalogEntryCodes);
			}

			// Every code was a cache hit, or none was given, so loadFunc is not called.
			if (!selectionToLoad.Any())
				return returnValue.AsReadOnly();

			var incomingInventory = loadFunc(selectionToLoad);
			// This loops over requested codes, not loaded records. A code with no records
			// therefore caches an empty list, and later reads for it are served from the cache.
			foreach (var entryToLoad in selectionToLoad)
			{
				var inventoryEntries = GetReadOnlyList(incomingInventory.Where(c => c.CatalogEntryCode.Equals(entryToLoad, StringComparison.OrdinalIgnoreCase)).ToList());

				if (useCache)
				{
					// Per-entry lists depend on _masterKey and the entry's own master key, not
					// _complicatedMasterKey. Invalidate reaches them only through the keys it is
					// given.
					_cache.Insert(GetCacheKey(entryToLoad), inventoryEntries,
						new CacheEvictionPolicy(_catalogOptions.Cache.InventoryCacheExpiration, CacheTimeoutType.Sliding,
							masterKeys: new[] { _masterKey, CatalogEntryMasterKey.GetKey(entryToLoad) }));
				}

				returnValue.AddRange(inventoryEntries);
			}

			return returnValue.AsReadOnly();
		}

		/// <summary>
		/// Clears local cache.
		/// </summary>
		public void ClearInventoryCache()
		{
			_cache.Remove(_masterKey);
		}

		/// <summary>
		/// Invalidates the specified master keys.
		/// </summary>
		/// <param name="masterKeys">An IEnumerable of strings to use as keys.</param>
		protected void Invalidate(IEnumerable<string> masterKeys)
		{
			// Removal waits for TransactionScope commit, so the cache is cleared only once the
			// changes are stored.
			TransactionScope.OnCommit(delegate
			{
				foreach (var key in masterKeys)
				{
					_cache.Remove(key);
				}

				// Query results are always dropped, because any change may alter them whatever
				// entries were named.
				_cache.Remove(_allInventoryKey);
				// Invalidate the cache used when returning more complicated queries.
				_cache.Remove(_complicatedMasterKey);
			});
		}

		/// <summary>
		/// Creates a cache key.
		/// </summary>
		/// <param name="keyParts">The strings and ints that comprise the key to 
		/// return results from this operation. Pass an instance or subclass of
		/// InventoryKeySet to return null when that instance has more related
		/// elements than the caching mechanism will track.</param>
		/// <returns>A key suitable for caching content.</returns>
		/// <remarks>
		/// <para>This method will fail if given more than one object
		/// that is a subclass of InventoryKeySet.</para>
		/// <para>The produced key does not simply concatenate its parameters.
		/// It normalizes strings to lower case, and escapes special characters
		/// within those.
		/// </para>
		/// </remarks>
		protected string CreateCacheKey(params object[] keyParts)
		{
			InventoryKeySet partialKeySet = null;
			InventoryKeySet keySetPart;

			// Every key starts with the prefix. 1024 is only the builder's initial capacity.
			var cacheKeyBuilder = new StringBuilder(_cachePrefix, 1024);

			for (int i = 0; i < keyParts.Length; i++)
			{
				var keyPart = keyParts[i];

				string stringPart;
				// Parts are read in order as string, boxed int or one InventoryKeySet. The key set
				// is always appended last, wherever it appears.
				if (null != (stringPart = keyPart as string))
					AppendStringPart(cacheKeyBuilder, stringPart);
				else if (null != (keyPart as int?))
					AppendIntPart(cacheKeyBuilder, ((int?)keyPart).Value);
				else if (null != (keySetPart = keyPart as InventoryKeySet))
				{
					if (null != partialKeySet)
						throw new InvalidOperationException("Only one key part may be a " + typeof(InventoryKeySet).Name + ".");
					partialKeySet = keySetPart;
				}
				else
				{
					throw new InvalidOperationException(keyPart == null
						? "Null key parts are not supported."
						: "Key parts of type " + keyPart.GetType().FullName + " are not supported.");
				}
			}

			// A null key tells ReadThrough to bypass the cache.
			if (partialKeySet != null && !AppendKeyCollection(cacheKeyBuilder, partialKeySet))
				return null;

			// The closing separator stops one key from being a prefix of another, e.g. "$abc$"
			// versus "$abcd$".
			cacheKeyBuilder.Append(_separatorChar);
			return cacheKeyBuilder.ToString();
		}

		private void AppendStringPart(StringBuilder cacheKeyBuilder, string value)
		{
			cacheKeyBuilder.Append(_separatorChar);

			if (value.Length == 0)
			{
				cacheKeyBuilder.Append(_separatorAndEmptyString);
				return;
			}

			for (int i = 0; i < value.Length; i++)
			{
				char valueChar = value[i];
				if (_escapeChar == valueChar)
					cacheKeyBuilder.Append(_escapedEscape);
				else if (_separatorChar == valueChar)
					cacheKeyBuilder.Append(_escapedSeparator);
				else
					cacheKeyBuilder.Append(Char.ToLowerInvariant(valueChar));
			}
		}

		private void AppendIntPart(StringBuilder cacheKeyBuilder, int value)
		{
			cacheKeyBuilder
				.Append(_separatorChar)
				.Append(value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		private bool AppendKeyCollection(StringBuilder cacheKeyBuilder, InventoryKeySet partialKeySet)
		{
			// Example: 60 entry codes + 30 warehouses + 11 keys = 101, which is over 100, so the
			// query is not cached.
			if (partialKeySet.IsEverything ||
				partialKeySet.CatalogEntryCodes.Count + partialKeySet.WarehouseCodes.Count + partialKeySet.Keys.Count > _maximumCollectionKeyLength)
			{
				return false;
			}

			// Counts come first so the two lists stay apart. ["a"],["b"] gives "$1$1$a$b" while
			// ["a","b"],[] gives "$2$0$a$b".
			AppendIntPart(cacheKeyBuilder, partialKeySet.CatalogEntryCodes.Count);
			AppendIntPart(cacheKeyBuilder, partialKeySet.WarehouseCodes.Count);

			foreach (var catalogEntryCode in partialKeySet.CatalogEntryCodes)
				AppendStringPart(cacheKeyBuilder, catalogEntryCode);

			foreach (var warehouseCode in partialKeySet.WarehouseCodes)
				AppendStringPart(cacheKeyBuilder, warehouseCode);

			foreach (var key in partialKeySet.Keys)
			{
				AppendStringPart(cacheKeyBuilder, key.CatalogEntryCode);
				AppendStringPart(cacheKeyBuilder, key.WarehouseCode);
			}

			return true;
		}

		private static string GetCacheKey(string catalogEntryCode)
		{
			// This key is used both to store an entry's record list and, through
			// GetMasterCacheKeys, as the key Invalidate removes.
			return _cachePrefix + catalogEntryCode.ToLowerInvariant();
		}

		protected static IEnumerable<string> GetMasterCacheKeys(IEnumerable<InventoryChange> changes)
		{
			return changes
				.Select(c => c.CatalogEntryCode).Distinct()
				.Select(GetCacheKey);
		}

		protected static IEnumerable<string> GetMasterCacheKeys(InventoryKeySet partialKeySet)
		{
			// Warehouse codes yield no entry keys here. Warehouse-only changes are covered by
			// Invalidate removing the query master key.
			return partialKeySet.CatalogEntryCodes.Distinct()
				.Union(partialKeySet.Keys.Select(k => k.CatalogEntryCode).Distinct())
				.Select(GetCacheKey);
		}

		protected static IEnumerable<string> GetMasterCacheKeys(IEnumerable<InventoryKey> inventoryKeys)
		{
			return inventoryKeys.Select(c => c.CatalogEntryCode).Distinct().Select(GetCacheKey);
		}

		protected static IEnumerable<string> GetMasterCacheKeys(IEnumerable<InventoryRecord> records)
		{
			return records.Select(c => c.CatalogEntryCode).Distinct().Select(GetCacheKey);
		}

	}
}
