using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Framework.Cache;
using Mediachase.Data.Provider.Internal;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Provides capabilities to resolve code from id and vice versa. Implementor should override the find methods to provide the
    /// actual resolving.
    /// </summary>
    /// <remarks>
    /// No assumptions are made on the Code->Id mapping - it is possible that several codes map to the same Id, and multiple different
    /// Id's map to the same code.
    /// </remarks>
    public abstract class CatalogIdentityResolver
    {
        private readonly CacheEvictionPolicy _defaultPolicy;
        private readonly ISynchronizedObjectInstanceCache _cache;

        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogIdentityResolver" /> class.
        /// </summary>
        /// <param name="cache">The cache.</param>
        /// <param name="catalogOptions">The catalog options.</param>
        protected CatalogIdentityResolver(ISynchronizedObjectInstanceCache cache, CatalogOptions catalogOptions)
        {
            _cache = cache;

            // An Undefined timeout type leaves it to the cache to decide how the expiration is
            // applied.
            _defaultPolicy = new CacheEvictionPolicy(
                catalogOptions.Cache.IdentityResolverCacheExpiration,
                CacheTimeoutType.Undefined);
        }

        internal virtual void Update(string code, int id, Guid guid)
        {
            // A null or empty code raises ArgumentNullException, and an empty guid raises
            // ArgumentException.
            if (string.IsNullOrEmpty(code))
            {
                throw new ArgumentNullException("code");
            }

            if (id <= 0)
            {
                throw new ArgumentOutOfRangeException("id");
            }

            if (guid == Guid.Empty)
            {
                throw new ArgumentException("guid");
            }

            // insert all mappings
            _cache.Insert(GetCacheKeyForCode(code), ObjectWrapper.Create(id), _defaultPolicy);
            // The reverse mapping lets an id lookup be served without loading from the source.
            _cache.Insert(GetCacheKeyForId(id), ObjectWrapper.Create(code), _defaultPolicy);
            // The guid key stores the guid itself, not a code, while GetCodesByGuids reads that
            // key as a code wrapper; the cast then yields null and the guid counts as uncached.
            _cache.Insert(GetCacheKeyForGuid(guid), ObjectWrapper.Create(guid), _defaultPolicy);
        }

        internal virtual void Clear(string code, int id, Guid guid)
        {
            // Removal is unconditional; keys for a null code or a zero id are still formed and
            // removed.
            _cache.Remove(GetCacheKeyForCode(code));
            _cache.Remove(GetCacheKeyForId(id));
            _cache.Remove(GetCacheKeyForGuid(guid));
        }

        /// <summary>
        /// Attempts to resolve the id for a given code.
        /// </summary>
        /// <param name="code">The code to resolve an id for.</param>
        /// <param name="foundId">The resolved id if successful, 0 if not.</param>
        /// <returns>True if the code could be resolved to an id. False if not.</returns>
        public virtual bool TryResolve(string code, out int foundId)
        {
            var result = GetId(code);
            // A missing code reports 0, so callers must use the return value and not the id.
            foundId = result ?? 0;
            return result != null;
        }

        /// <summary>
        /// Resolves the Ids for given Codes.
        /// </summary>
        /// <param name="codes">The codes.</param>
        /// <returns>Dictionary of resolved Codes and Ids.</returns>
        public virtual IDictionary<string, int> GetIdsByCodes(IEnumerable<string> codes)
        {
            return Resolve(ResolveMode.CacheAndDatabase,
                codes,
                GetCacheKeyForCode,
                GetIds,
                GetCacheKeyForId);
        }

        /// <summary>
        /// Resolves codes that are already cached and returns them in a Dictionary.
        /// </summary>
        /// <param name="codes">The codes.</param>
        /// <returns>Dictionary of resolved Codes and Ids, containing only the successfully resolved pairs.</returns>
        protected internal IDictionary<string, int> GetIdsFromCache(IEnumerable<string> codes)
        {
            // Only cached values are read; misses and cached negative results are both left out of
            // the result.
            return Resolve<string, int>(ResolveMode.Cache, codes, GetCacheKeyForCode);
        }

        /// <summary>
        /// Attempts to resolve the code for a given id.
        /// </summary>
        /// <param name="id">The id to resolve a code for.</param>
        /// <param name="foundCode">The resolved code if successful, null if not.</param>
        /// <returns>True if the id could be resolved to a code. False if not.</returns>
        public virtual bool TryResolve(int id, out string foundCode)
        {
            foundCode = GetCode(id);
            return foundCode != null;
        }

        /// <summary>
        /// Resolves the Codes for given Ids.
        /// </summary>
        /// <param name="ids">The ids.</param>
        /// <returns>Dictionary of resolved Ids and Codes.</returns>
        public virtual IDictionary<int, string> GetCodesByIds(IEnumerable<int> ids)
        {
            return Resolve(ResolveMode.CacheAndDatabase,
                ids,
                GetCacheKeyForId,
                GetCodes,
                GetCacheKeyForCode);
        }

        /// <summary>
        /// Resolves the Codes for given Guids.
        /// </summary>
        /// <param name="guids">The guids.</param>
        /// <returns>Dictionary of resolved Guids and Codes.</returns>
        public virtual IDictionary<Guid, string> GetCodesByGuids(IEnumerable<Guid> guids)
        {
            return Resolve(ResolveMode.CacheAndDatabase,
                guids,
                GetCacheKeyForGuid,
                GetCodes,
                GetCacheKeyForCode);
        }

        /// <summary>
        /// Gets the id for a code.
        /// </summary>
        /// <param name="code">The name.</param>
        /// <returns>The id assigned to the given code if found, null otherwise.</returns>
        protected virtual int? GetId(string code)
        {
            int value;
            var dictionary = GetIdsByCodes(new[] { code });
            return dictionary.TryGetValue(code, out value) ? value : null;
        }

        /// <summary>
        /// Gets the ids for given names.
        /// </summary>
        /// <param name="codes">The names.</param>
        /// <returns>The ids assigned to the given names.</returns>
        protected virtual IDictionary<string, int> GetIds(IEnumerable<string> codes)
        {
            // Returning null makes every uncached code get cached as not found until it expires.
            return null;
        }

        /// <summary>
        /// Gets the code for an id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The code assigned to the given id if found, null otherwise.</returns>
        protected virtual string GetCode(int id)
        {
            string value;
            var dictionary = GetCodesByIds(new[] { id });
            return dictionary.TryGetValue(id, out value) ? value : null;
        }

        /// <summary>
        /// Gets the codes for given ids.
        /// </summary>
        /// <param name="ids">The codes.</param>
        /// <returns>The codes assigned to the given ids.</returns>
        protected virtual IDictionary<int, string> GetCodes(IEnumerable<int> ids)
        {
            return null;
        }

        /// <summary>
        /// Gets the codes for given guids.
        /// </summary>
        /// <param name="guids">The guids.</param>
        /// <returns>The codes assigned to the given guids.</returns>
        protected virtual IDictionary<Guid, string> GetCodes(IEnumerable<Guid> guids)
        {
            return null;
        }

        /// <summary>
        /// Gets the prefix for cache key.
        /// </summary>
        /// <value>The cache prefix.</value>
        protected virtual string CachePrefix
        {
            get
            {
                return string.Empty;
            }
        }

        private string GetCacheKeyForCode(string code)
        {
            // Separate "C:", "I:" and "G:" markers keep the code, id and guid keys for the same
            // text from colliding.
            return CachePrefix + "C:" + code;
        }

        private string GetCacheKeyForId(int id)
        {
            return CachePrefix + "I:" + id;
        }

        private string GetCacheKeyForGuid(Guid guid)
        {
            return CachePrefix + "G:" + guid;
        }

        /// <summary>
        /// Duplicate keys are collapsed first, so each one is looked up and loaded once.
        /// </summary>
        private IDictionary<TKey, TValue> Resolve<TKey, TValue>(ResolveMode mode,
            IEnumerable<TKey> keys,
            Func<TKey, string> getCacheKeyForKey,
            Func<IEnumerable<TKey>, IDictionary<TKey, TValue>> loadValues = null,
            Func<TValue, string> getCacheKeyForValue = null)
        {
            // Instantiate
            var cachedValues = new Dictionary<TKey, TValue>();
            var allKeys = new HashSet<TKey>(keys);
            HashSet<TKey> nonCachedKeys;
            IDictionary<TKey, TValue> fetchedValues;

            // Get from cache?
            if (mode.HasFlag(ResolveMode.Cache))
            {
                nonCachedKeys = new HashSet<TKey>();

                foreach (var key in allKeys)
                {
                    // A missing wrapper means not cached, while an empty wrapper is a cached
                    // not-found result that must not trigger a reload.
                    var cachedValue = _cache.Get(getCacheKeyForKey(key)) as ObjectWrapper<TValue>;
                    if (cachedValue == null)
                    {
                        nonCachedKeys.Add(key);
                    }
                    else if (!cachedValue.IsEmpty)
                    {
                        cachedValues.Add(key, cachedValue.Value);
                    }
                }
            }
            else
            {
                nonCachedKeys = allKeys;
            }

            // All the values were cached?
            if (!nonCachedKeys.Any() || !mode.HasFlag(ResolveMode.Database) || loadValues == null)
            {
                // Yep
                return cachedValues;
            }

            // else: Fetch from source
            fetchedValues = loadValues(nonCachedKeys);

            // Insert to cache
            foreach (var key in nonCachedKeys)
            {
                TValue value;
                if (fetchedValues != null && fetchedValues.TryGetValue(key, out value))
                {
                    // Both directions are cached, so a later reverse lookup hits the cache; with
                    // several keys mapping to one value, the last key wins for that value.
                    _cache.Insert(getCacheKeyForKey(key), ObjectWrapper.Create(value), _defaultPolicy);
                    if (getCacheKeyForValue != null)
                    {
                        _cache.Insert(getCacheKeyForValue(value), ObjectWrapper.Create(key), _defaultPolicy);
                    }
                    cachedValues[key] = value;
                }
                else
                {
                    // Keys the loader could not resolve are cached as empty, so repeated misses do
                    // not reach the source until expiry.
                    _cache.Insert(getCacheKeyForKey(key), ObjectWrapper.Empty<TValue>(), _defaultPolicy);
                }
            }

            return cachedValues;
        }

        [Flags]
        private enum ResolveMode
        {
            None = 0,
            Cache = 1 << 0,             // flags: 0b01
            Database = 1 << 1,          // flags: 0b10
            CacheAndDatabase = Cache | Database // flags: 0b11
        }
    }
}
