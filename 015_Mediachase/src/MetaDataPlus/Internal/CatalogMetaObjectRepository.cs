/*
 * Loads, saves and deletes catalog meta objects against the database while keeping a synchronized
 * object cache in step with each change. Reads probe cache keys built from object ID, class ID and
 * language, fall back to MetaObjectDB for misses, and cache Empty wrappers for objects that were
 * not found. Writes run inside a TransactionScope and queue two commit callbacks: one removes the
 * object's master cache key, which every cached copy depends on through GetCachePolicy, and one
 * tells the update notifier which entries or nodes changed. Objects being saved get missing
 * publish-status fields filled from a per-object default that is itself cached.
 */
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;
using Mediachase.Data.Provider;
using Mediachase.Data.Provider.Internal;
using Mediachase.Data.Provider.Internal.Extensions;
using Mediachase.MetaDataPlus.Configurator;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.MetaDataPlus.Internal
{
    /// <summary>
    /// Registered with the service container; a MetaDataContext is fetched anew from the accessor
    /// on each call rather than held by the instance.
    /// </summary>
    [ServiceConfiguration]
    public class CatalogMetaObjectRepository
    {
        private readonly ISynchronizedObjectInstanceCache _cache;
        /// <summary>
        /// Called at the start of each public method; the returned context is cloned to a language
        /// where a language-specific read or write is needed.
        /// </summary>
        private readonly ServiceAccessor<MetaDataContext> _contextAccessor;
        private readonly ICatalogMetaObjectUpdateNotifier _updateNotifier;
        /// <summary>
        /// Supplies CacheExpiration, used for every cache entry this class inserts.
        /// </summary>
        private readonly MetaDataOptions _metaDataOptions;

        public CatalogMetaObjectRepository(
            ISynchronizedObjectInstanceCache cache,
            ServiceAccessor<MetaDataContext> contextAccessor,
            ICatalogMetaObjectUpdateNotifier updateNotifier,
            MetaDataOptions metaDataOptions)
        {
            _cache = cache;
            _contextAccessor = contextAccessor;
            _updateNotifier = updateNotifier;
            _metaDataOptions = metaDataOptions;
        }

        /// <summary>
        /// Deletes the object's stored data, then after commit drops its cached copies and notifies
        /// entry or node listeners depending on whether its class is an entry class.
        /// </summary>
        public void Delete(MetaObject metaObject)
        {
            var context = _contextAccessor();
            using (var suppress = new TransactionScope())
            {
                // The ID and class are read before the delete so the commit callbacks use the
                // values the object had when it was removed.
                var objectId = metaObject.Id;
                var metaClass = metaObject.MetaClass;

                MetaObjectDB.DeleteMetaObject(context, metaObject);

                // Queued through OnCommit instead of run inline, so cached copies are dropped only
                // once the enclosing transaction commits.
                TransactionScope.OnCommit(
                    () => { InvalidateCache(objectId, metaClass.Id); },
                    TransactionScope.ExecutionOrder.Normal);

                TransactionScope.OnCommit(() => { NotifyUpdate(objectId, metaClass.IsCatalogEntryMetaClass); });
                suppress.Complete();
            }
        }

        /// <summary>
        /// Returns one language's copy of an object, or null for a non-positive ID, an unknown
        /// class or an object with no stored data. Example: Load(42, 7, "en", FromCache) reads the
        /// key from ConstructCacheKey(42, 7, "en") and only on a miss clones the context to "en"
        /// and queries the database.
        /// </summary>
        public MetaObject Load(int objectId, int metaClassId, string language, ReadMode readMode)
        {
            if (objectId <= 0)
            {
                return null;
            }

            var context = _contextAccessor();

            var metaClass = LoadMetaClass(context, metaClassId);
            if (metaClass == null)
            {
                return null;
            }

            var cacheKey = ConstructCacheKey(objectId, metaClassId, language);
            var metaObject = _cache.ReadThrough(
                readMode,
                cacheKey,
                () => 
                {
                    // The clone makes the database read use the requested language rather than the
                    // shared context's.
                    var updatedContext = context.Clone(language);
                    var result = DoLoadFromDb(updatedContext, objectId, metaClass);
                    // Caching an Empty wrapper for a missing object lets later reads of the same
                    // key be answered from cache instead of querying again.
                    return result != null ? ObjectWrapper.Create(result) : ObjectWrapper.Empty<MetaObject>();
                },
                x => GetCachePolicy(objectId, metaClass));

            return metaObject.Value;
        }

        /// <summary>
        /// Returns one copy per language, keyed by language; languages with no stored data are
        /// absent rather than mapped to null. A non-positive ID or unknown class returns null, not
        /// an empty dictionary.
        /// </summary>
        public Dictionary<string, MetaObject> Load(int objectId, int metaClassId, IEnumerable<string> languages)
        {
            if (objectId <= 0)
            {
                return null;
            }

            var context = _contextAccessor();
            var metaClass = LoadMetaClass(context, metaClassId);
            if (metaClass == null)
            {
                return null;
            }

            var retval = new Dictionary<string, MetaObject>();
            var noCachedItems = new List<string>();

            foreach (var language in languages)
            {
                // Only wrappers whose Value is not null count as hits; any other cached wrapper
                // sends the language back to the database.
                var cachedItem = _cache.Get(ConstructCacheKey(objectId, metaClassId, language)) as ObjectWrapper<MetaObject>;
                if (cachedItem?.Value != null)
                {
                    // A language listed twice with a cached copy makes Add throw, since the
                    // dictionary already holds that key.
                    retval.Add(language, cachedItem.Value);
                }
                else
                {
                    noCachedItems.Add(language);
                }
            }

            // All uncached languages are fetched in one database call instead of one per language.
            if (noCachedItems.Count > 0)
            {
                // Load MetaObject from database and put in cache
                foreach (var loadedValue in DoLoadFromDb(objectId, metaClass, noCachedItems))
                {
                    var cacheKey = ConstructCacheKey(objectId, metaClassId, loadedValue.Key);
                    var newMetaObject = loadedValue.Value != null ? ObjectWrapper.Create(loadedValue.Value) : ObjectWrapper.Empty<MetaObject>();
                    // Inserted with the same key format and dependency policy as the
                    // single-language Load, so both overloads share cache entries.
                    _cache.Insert(cacheKey, newMetaObject, GetCachePolicy(objectId, metaClass));
                    retval.Add(loadedValue.Key, loadedValue.Value);
                }
            }

            return retval;
        }

        /// <summary>
        /// Loads many objects in one language, grouped by class ID; class IDs that do not resolve
        /// are dropped along with their object IDs. The result is lazy, so cache reads and the
        /// database query happen only when it is enumerated.
        /// </summary>
        public IEnumerable<MetaObject> LoadBatch(IDictionary<int, IEnumerable<int>> objectIdsByClassId, string language, ReadMode readMode)
        {
            var objectIdsByClass = new Dictionary<MetaClass, IEnumerable<int>>();
            // The clone fixes the language used both for the cache keys and for the database query
            // in DoLoad.
            var context = _contextAccessor().Clone(language);

            foreach (var objectIds in objectIdsByClassId)
            {
                var metaClassId = objectIds.Key;
                var metaClass = LoadMetaClass(context, metaClassId);

                if (metaClass != null)
                {
                    var metaObjectIds = objectIds.Value;
                    objectIdsByClass.Add(metaClass, metaObjectIds);
                }
            }

            return DoLoad(context, objectIdsByClass, readMode);
        }

        /// <summary>
        /// Saves one object in the given language and returns the ID from UpdateMetaObject; the
        /// commit callbacks use that returned ID, not metaObject.Id.
        /// </summary>
        public int Update(MetaObject metaObject, string language)
        {
            var context = _contextAccessor().Clone(language);

            // Only newly added objects get default publish-status values here; existing objects
            // keep whatever their fields hold.
            if (metaObject.ObjectState == MetaObjectState.Added)
            {
                EnsurePublishStatusValues(context, metaObject);
            }

            using (var suppress = new TransactionScope())
            {
                var id = MetaObjectDB.UpdateMetaObject(context, metaObject);
                var metaClass = metaObject.MetaClass;

                // Same commit-time invalidation and notification as Delete, keyed by the ID
                // returned from the database.
                TransactionScope.OnCommit(() => { InvalidateCache(id, metaClass.Id); }, TransactionScope.ExecutionOrder.Normal);
                TransactionScope.OnCommit(() => { NotifyUpdate(id, metaClass.IsCatalogEntryMetaClass); });
                suppress.Complete();

                return id;
            }
        }

        /// <summary>
        /// Saves objects grouped by language in one database call; syncDraft and saveAll are passed
        /// straight through to MetaObjectDB. Unlike Update, publish-status defaults are filled for
        /// every object, whatever its state.
        /// </summary>
        public void UpdateBatch(IDictionary<string, IEnumerable<MetaObject>> metaObjectsByLanguage,
            bool syncDraft = true, bool saveAll = false)
        {
            var context = _contextAccessor();
            // Flattens all languages, so an object listed under several languages is checked once
            // per listing.
            var metaObjects = metaObjectsByLanguage.SelectMany(x => x.Value);
            foreach (var metaObject in metaObjects)
            {
                EnsurePublishStatusValues(context, metaObject);
            }

            using (var suppress = new TransactionScope())
            {
                // The returned infos carry each saved object's ID, class and type, and drive both
                // commit callbacks.
                var updatedObjectInfos =
                    MetaObjectDB.UpdateBatchOfMetaObject(context, metaObjectsByLanguage, syncDraft, saveAll);

                TransactionScope.OnCommit(() => { ClearDependentCacheItems(updatedObjectInfos); },
                    TransactionScope.ExecutionOrder.Normal);

                TransactionScope.OnCommit(() => { NotifyUpdate(updatedObjectInfos); });
                suppress.Complete();
            }
        }

        /// <summary>
        /// Protected virtual so a subclass can change how class IDs resolve; every caller treats a
        /// null result as an unknown class and skips it or returns null.
        /// </summary>
        protected virtual MetaClass LoadMetaClass(MetaDataContext context, int metaClassId)
        {
            return MetaClass.Load(context, metaClassId);
        }

        /// <summary>
        /// Works in three passes. Each requested ID is first looked up in cache, with a null
        /// placeholder for misses (FromPrimary treats every ID as a miss); then all misses are read
        /// in one batch; finally results are yielded by class in request order, and IDs still null
        /// are cached as Empty when reading FromCache. Example: class 7 with IDs 1, 2, 3, where 1
        /// is cached, 2 exists only in the database and 3 nowhere, yields 1 then 2, caches 2, and
        /// caches Empty for 3.
        /// </summary>
        private IEnumerable<MetaObject> DoLoad(MetaDataContext context, Dictionary<MetaClass, IEnumerable<int>> objectIdsByClass, ReadMode readMode)
        {
            var allItems = new Dictionary<MetaClass, IDictionary<int, ObjectWrapper<MetaObject>>>();
            var metaClassesWithRemainingObjectIds = new Dictionary<MetaClass, IList<int>>();

            foreach (var objectIds in objectIdsByClass)
            {
                var allItemsByClass = new Dictionary<int, ObjectWrapper<MetaObject>>();
                var metaClass = objectIds.Key;

                allItems.Add(metaClass, allItemsByClass);

                var remainingObjectIds = new List<int>();
                metaClassesWithRemainingObjectIds.Add(metaClass, remainingObjectIds);

                foreach (var objectId in objectIds.Value)
                {
                    // Keys use the cloned context's language, matching the keys written by the
                    // single-object Load.
                    var cacheKey = ConstructCacheKey(objectId, metaClass.Id, context.Language);

                    ObjectWrapper<MetaObject> metaObject;
                    if (readMode == ReadMode.FromPrimary || !_cache.TryGet(cacheKey, ReadStrategy.Wait, out metaObject))
                    {
                        metaObject = null;
                        remainingObjectIds.Add(objectId);
                    }

                    // An ID listed twice for one class makes this Add throw.
                    allItemsByClass.Add(objectId, metaObject);
                }
            }

            // True whenever any class was requested; DoLoadFromDb itself skips classes with no
            // remaining IDs and makes no query if none remain.
            if (metaClassesWithRemainingObjectIds.Count > 0)
            {
                // The batch is fully read into a list before results are written back into
                // allItems.
                foreach (var metaObject in DoLoadFromDb(context, metaClassesWithRemainingObjectIds).ToList())
                {
                    var wrapper = ObjectWrapper.Create(metaObject);

                    // Only FromCache reads populate the cache; other modes still return the loaded
                    // objects.
                    if (readMode == ReadMode.FromCache)
                    {
                        var cacheKey = ConstructCacheKey(metaObject.Id, metaObject.MetaClass.Id, context.Language);
                        var cachePolicy = GetCachePolicy(metaObject.Id, metaObject.MetaClass);
                        _cache.Insert(cacheKey, wrapper, cachePolicy);
                    }

                    // Overwrites the null placeholder for that ID, so the last pass can tell found
                    // objects from ones missing in both cache and database.
                    allItems[metaObject.MetaClass][metaObject.Id] = wrapper;
                }
            }

            foreach (var classItems in allItems)
            {
                var metaClass = classItems.Key;
                foreach (var item in classItems.Value)
                {
                    var metaObjectId = item.Key;
                    var metaObjectWrapper = item.Value;

                    if (metaObjectWrapper == null)
                    {
                        // Didn't exist in cache or db
                        if (readMode == ReadMode.FromCache)
                        {
                            // Cache empty value
                            var cacheKey = ConstructCacheKey(metaObjectId, metaClass.Id, context.Language);
                            var cachePolicy = GetCachePolicy(metaObjectId, metaClass);
                            _cache.Insert(cacheKey, ObjectWrapper.Empty<MetaObject>(), cachePolicy);
                        }
                    }
                    else
                    {
                        // An Empty wrapper from cache records a known-missing object and yields
                        // nothing.
                        if (metaObjectWrapper.IsEmpty)
                        {
                            continue;
                        }

                        yield return metaObjectWrapper.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the database has no field values for the object, which the caller
        /// caches as an Empty wrapper.
        /// </summary>
        private MetaObject DoLoadFromDb(MetaDataContext context, int objectId, MetaClass metaClass)
        {
            var allFieldValues = MetaObjectDB.LoadMetaObjectData(context, objectId, metaClass, MetaDataContext.Instance.Language);
            if (allFieldValues.Count > 0)
            {
                // Field reads go through the closure; fields absent from the loaded data read as
                // null instead of throwing.
                return new MetaObject(metaClass, x =>
                {
                    object fieldValue;
                    if (!allFieldValues.TryGetValue(x, out fieldValue))
                    {
                        return null;
                    }

                    return fieldValue;
                });
            }

            return null;
        }

        /// <summary>
        /// Languages with no stored field values are left out of the result.
        /// </summary>
        private Dictionary<string, MetaObject> DoLoadFromDb(int objectId, MetaClass metaClass, IEnumerable<string> languages)
        {
            var allFieldValues = MetaObjectDB.LoadMetaObjectData(MetaDataContext.Instance, objectId, metaClass, languages);
            var retval = new Dictionary<string, MetaObject>();

            foreach (var fieldData in allFieldValues)
            {
                if (fieldData.Value.Count > 0)
                {
                    var metaObject = new MetaObject(metaClass, x =>
                    {
                        object fieldValue;
                        if (!fieldData.Value.TryGetValue(x, out fieldValue))
                        {
                            return null;
                        }

                        return fieldValue;
                    });
                    retval.Add(fieldData.Key, metaObject);
                }
            }

            return retval;
        }

        /// <summary>
        /// Only classes with at least one remaining ID are sent to the database; if none remain the
        /// iterator ends without a query. Each field dictionary in the batch becomes one object.
        /// </summary>
        private IEnumerable<MetaObject> DoLoadFromDb(MetaDataContext context, Dictionary<MetaClass, IList<int>> objectIdsByClass)
        {
            var anyMetaClass = false;
            var allMetaClassStructures = new CatalogMetaObjectLoadSet();
            foreach (var pair in objectIdsByClass)
            {
                var metaClass = pair.Key;
                var remainingObjectIds = pair.Value;
                if (remainingObjectIds.Count > 0)
                {
                    allMetaClassStructures.Add(metaClass, remainingObjectIds);
                    anyMetaClass = true;
                }
            }

            if (!anyMetaClass)
            {
                yield break;
            }

            foreach (var batch in MetaObjectDB.LoadBatchOfMetaObjectData(context, allMetaClassStructures))
            {
                var metaClass = batch.Key;
                var fieldValuesByObjectId = batch.Value;

                foreach (var fieldData in fieldValuesByObjectId)
                {
                    yield return new MetaObject(metaClass, x =>
                    {
                        object value;
                        if (!fieldData.TryGetValue(x, out value))
                        {
                            return null;
                        }

                        return value;
                    });
                }
            }
        }

        /// <summary>
        /// Fills each known publish-status field that is null; the default is fetched at most once
        /// per object, on first need through the ??, and a missing default leaves the fields null.
        /// </summary>
        private void EnsurePublishStatusValues(MetaDataContext context, MetaObject metaObject)
        {
            PublishStatusData defaultPublicationFieldValue = null;
            foreach (var statusField in PublishStatusData.KnownFields)
            {
                if (metaObject[statusField] == null)
                {
                    defaultPublicationFieldValue = defaultPublicationFieldValue ??
                                                   GetDefaultIndividualPublishStatusValue(context, metaObject);
                    metaObject[statusField] = defaultPublicationFieldValue?.GetValue(statusField);
                }
            }
        }

        /// <summary>
        /// Cached per object and class, always FromCache, with an Empty wrapper when the database
        /// has no default. Eviction depends only on expiration and the entry or node master key,
        /// not on the meta object key that InvalidateCache removes.
        /// </summary>
        private PublishStatusData GetDefaultIndividualPublishStatusValue(MetaDataContext context,
            MetaObject metaObject)
        {
            var cacheKey = ConstructPublishStatusValueCacheKey(metaObject.Id, metaObject.MetaClass);
            var result = _cache.ReadThrough(
                ReadMode.FromCache,
                cacheKey,
                () =>
                {
                    var publishStatusValue = MetaObjectDB.GetDefaultIndividualPublishStatusValue(context, metaObject);
                    return publishStatusValue != null ? ObjectWrapper.Create(publishStatusValue) : ObjectWrapper.Empty<PublishStatusData>();
                },
                x => 
                {
                    return new CacheEvictionPolicy(
                        _metaDataOptions.CacheExpiration,
                        CacheTimeoutType.Undefined,
                        null,
                        new[] { metaObject.MetaClass.IsCatalogEntryMetaClass ? MasterCacheKeys.GetEntryKey(metaObject.Id) : MasterCacheKeys.GetNodeKey(metaObject.Id) });
                });

            return result.Value;
        }

        private static string ConstructCacheKey(int objectId, int metaClassId, string language = null)
        {
            return MetaObject.ConstructCacheKey(objectId, metaClassId, language);
        }

        /// <summary>
        /// Example: an entry 42 of class 7 depends on the entry key for 42, the meta object key for
        /// class 7 and object 42, the meta class key for 7 and the root key; removing any of them
        /// evicts the cached copy.
        /// </summary>
        private CacheEvictionPolicy GetCachePolicy(int objectId, MetaClass metaClass)
        {
            var dependencyKeys = new List<string>()
            {
                metaClass.IsCatalogEntryMetaClass ? MasterCacheKeys.GetEntryKey(objectId) : MasterCacheKeys.GetNodeKey(objectId),
                MasterCacheKeys.GetMetaObjectKey(metaClass.Id, objectId),
                MasterCacheKeys.GetMetaClassKey(metaClass.Id),
                MasterCacheKeys.RootKey
            };

            return new CacheEvictionPolicy(_metaDataOptions.CacheExpiration, CacheTimeoutType.Undefined, null, dependencyKeys);
        }

        private static string ConstructPublishStatusValueCacheKey(int objectId, MetaClass metaClass)
        {
            // Example: object 42 of class 7 gives "EP:CALRETEC:MO:PSV:42-7".
            return $"EP:CALRETEC:MO:PSV:{objectId}-{metaClass.Id}";
        }

        private void ClearDependentCacheItems(IEnumerable<MetaObjectInfo> updatedObjectInfos)
        {
            foreach (var objectInfo in updatedObjectInfos)
            {
                InvalidateCache(objectInfo.ObjectId, objectInfo.MetaClass.Id);
            }
        }

        /// <summary>
        /// Removing this master key evicts every cached copy of the object, in any language,
        /// because GetCachePolicy lists it as a dependency of each.
        /// </summary>
        private void InvalidateCache(int objectId, int metaClassId)
        {
            _cache.Remove(MasterCacheKeys.GetMetaObjectKey(metaClassId, objectId));            
        }

        /// <summary>
        /// Sends a one-element array to either the entry or the node notifier, never both.
        /// </summary>
        private void NotifyUpdate(int id, bool isEntry)
        {
            if (isEntry)
            {
                _updateNotifier.EntriesUpdated(new[] { id });
                return;
            }

            _updateNotifier.NodesUpdated(new[] {id});
        }

        /// <summary>
        /// Objects whose type is neither catalog entry nor node are not reported; both notifier
        /// methods are called even when a list is empty.
        /// </summary>
        private void NotifyUpdate(IEnumerable<MetaObjectInfo> objectInfos)
        {
            var catalogEntryIds = objectInfos.Where(x => x.ObjectTypeId == (int)CatalogMetaObjectType.CatalogEntry).Select(x => x.ObjectId);
            var catalogNodeIds = objectInfos.Where(x => x.ObjectTypeId == (int)CatalogMetaObjectType.Node).Select(x => x.ObjectId);

            _updateNotifier.EntriesUpdated(catalogEntryIds.ToArray());
            _updateNotifier.NodesUpdated(catalogNodeIds.ToArray());
        }
    }
}
