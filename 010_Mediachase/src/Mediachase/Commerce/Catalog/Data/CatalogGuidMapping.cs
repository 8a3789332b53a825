/*
 * Maps catalog content references to their content GUIDs. Single lookups are passed straight to a
 * ContentGuidAdmin built from the same ReferenceConverter. The batch lookup first reads each ID
 * from the synchronized cache. It then groups the cache misses by content type and runs one stored
 * procedure per group, passing the IDs in as a table. Results are cached with dependencies on the
 * catalog master keys, and any reference that is still unresolved comes back as Guid.Empty.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using EPiServer.Core;

using Mediachase.Data.Provider;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;

using Mediachase.Commerce.Catalog.Managers;

using EPiServer;

namespace Mediachase.Commerce.Catalog.Data
{
    /// <summary>
    /// Maps the GUID in catalog to the content link in EPiServer.CMS.
    /// </summary>
    [Obsolete("This class is no longer used. Use Mediachase.Commerce.Catalog.Data.ContentGuidAdmin instead. Will remain at least until August 2016.")]
    public class CatalogGuidMapping
    {
        private readonly ReferenceConverter _referenceConverter;
        private readonly ISynchronizedObjectInstanceCache _synchronizedObjectInstanceCache;
        private readonly ContentGuidAdmin _contentGuidAdmin;

        private readonly Dictionary<CatalogContentType, string> _contentTypeToProcedureMap = new Dictionary<CatalogContentType, string>
		{
			{ CatalogContentType.Catalog, "[calretec_GuidCatalog_Get]" },
			{ CatalogContentType.CatalogEntry, "[calretec_GuidEntry_Get]" },
			{ CatalogContentType.CatalogNode, "[calretec_GuidNode_Get]" }
		};

        /// <summary>
        /// Batch procedure names keyed by content type. GetCommandsForContentLinks uses these names
        /// as grouping keys, so each database call covers only one content type.
        /// </summary>
        private readonly Dictionary<CatalogContentType, string> _contentTypeToBatchProcedureMap = new Dictionary<CatalogContentType, string>
		{
			{ CatalogContentType.Catalog, "[calretec_GuidCatalog_Find]" },
			{ CatalogContentType.CatalogEntry, "[calretec_GuidEntry_Find]" },
			{ CatalogContentType.CatalogNode, "[calretec_GuidNode_Find]" }
		};

        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogGuidMapping" /> class.
        /// </summary>
        /// <param name="referenceConverter">The reference converter.</param>
        /// <param name="synchronizedObjectInstanceCache">The synchronized object instance cache.</param>
        public CatalogGuidMapping(ReferenceConverter referenceConverter, ISynchronizedObjectInstanceCache synchronizedObjectInstanceCache)
        {
            this._referenceConverter = referenceConverter;
            this._synchronizedObjectInstanceCache = synchronizedObjectInstanceCache;
            // ContentGuidAdmin shares this instance's ReferenceConverter, so single and batch
            // lookups interpret references the same way.
            this._contentGuidAdmin = new ContentGuidAdmin(this._referenceConverter);
        }

        public CatalogGuidMapping(ReferenceConverter referenceConverter)
        {
            this._referenceConverter = referenceConverter;
            // This overload takes the cache from the service locator instead of requiring it as an
            // argument.
            this._synchronizedObjectInstanceCache = ServiceLocator.Current.GetInstance<ISynchronizedObjectInstanceCache>();
            this._contentGuidAdmin = new ContentGuidAdmin(this._referenceConverter);
        }

        /// <summary>
        /// Resolve the ContentLink for the specified catalog GUID.
        /// </summary>
        /// <param name="contentGuid">The content GUID.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="contentGuid" /> is <see cref="System.Guid.Empty" />.</exception>
        [Obsolete("This method is no longer used. Use Mediachase.Commerce.Catalog.Data.ContentGuidAdmin.ResolveContentLink(contentGuid) instead. Will remain at least until August 2016.")]
        public virtual ContentReference ResolveContentLink(Guid contentGuid)
        {
            return this._contentGuidAdmin.ResolveContentLink(contentGuid);
        }

        /// <summary>
        /// Resolves the content guid for the specified content reference.
        /// </summary>
        /// <param name="contentLink">The content link.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="contentLink"/> is <see cref="ContentReference.EmptyReference" /> or null</exception>
        [Obsolete("This method is no longer used. Use Mediachase.Commerce.Catalog.Data.ContentGuidAdmin.ResolveContentGuid(contentLink) instead. Will remain at least until August 2016.")]
        public virtual Guid ResolveContentGuid(ContentReference contentLink)
        {
            return this._contentGuidAdmin.ResolveContentGuid(contentLink);
        }

        /// <summary>
        /// Resolves multi content guids that related to specified content links.
        /// </summary>
        /// <param name="contentLinks">The content links.</param>
        /// <returns></returns>
        [Obsolete("This method is no longer used. Will remain at least until August 2016.")]
        public virtual ConcurrentDictionary<int, Guid> ResolveContentGuids(IList<ContentReference> contentLinks)
        {
            // Null or empty input returns a new empty dictionary and touches neither the cache nor
            // the database.
            if (contentLinks == null || !contentLinks.Any())
                return new ConcurrentDictionary<int, Guid>();

            var resolvedContentGuids = new ConcurrentDictionary<int, Guid>();
            foreach (var contentLink in contentLinks)
            {
                var objectId = contentLink.ID;
                var cacheKey = ConstructCacheKey(objectId);
                var guidFromCache = _synchronizedObjectInstanceCache.Get(cacheKey);

                Guid guid;
                // The cached value is parsed through ToString, so a cached entry that does not
                // parse as a GUID counts as a miss and is queried again.
                if (guidFromCache != null && Guid.TryParse(guidFromCache.ToString(), out guid))
                {
                    resolvedContentGuids[objectId] = guid;
                }
            }

            // A link counts as missing when its ID was not found in the cache; links that share an
            // ID are all skipped once one of them is found.
            var missingReferences = contentLinks.Where(x => !resolvedContentGuids.ContainsKey(x.ID)).ToList();

            // Runs one stored procedure per content type group. For example, one uncached entry
            // and one uncached node produce two groups and two database calls.
            foreach (var contentLinksForCommand in GetCommandsForContentLinks(missingReferences))
            {
                AddGuidMappings(contentLinksForCommand, ref resolvedContentGuids);
            }

            foreach (var contentLink in missingReferences)
            {
                var objectId = contentLink.ID;

				//if no guid was retrieved use Guid.Empty, either an error occured or the content reference does not have a guid
                if (resolvedContentGuids.ContainsKey(objectId))
                {
                    // The cache entry is evicted when the commerce root key, the DataFactory
                    // master key, the content's common page key or its type-specific catalog key
                    // changes.
                    var cacheKey = ConstructCacheKey(objectId);

                    var dependencies = new List<string>();
                    dependencies.Add(MasterCacheKeys.RootKey);
                    dependencies.Add(string.Format("DataFactoryCache.MasterKey"));
                    dependencies.Add(EPiServer.DataFactoryCache.PageCommonCacheKey(contentLink));

                    var contentType = _referenceConverter.GetContentType(contentLink);
                    var contentId = _referenceConverter.GetObjectId(contentLink);
                    // A content type outside these three cases adds no type-specific dependency
                    // and relies only on the shared keys above.
                    switch (contentType)
                    {
                        case CatalogContentType.CatalogEntry:
                            dependencies.Add(MasterCacheKeys.GetEntryKey(contentId));
                            break;
                        case CatalogContentType.CatalogNode:
                            dependencies.Add(MasterCacheKeys.GetNodeKey(contentId));
                            break;
                        case CatalogContentType.Catalog:
                            dependencies.Add(MasterCacheKeys.GetCatalogKey(contentId));
                            break;

                    }
                    
                    _synchronizedObjectInstanceCache.Insert(cacheKey, resolvedContentGuids[objectId], 
                                                                        new CacheEvictionPolicy(null, null, dependencies));
                }
                else
                {
                    // Guid.Empty is placed only in the result and not in the cache, so the next
                    // call queries the database again for this ID.
                    resolvedContentGuids[objectId] = Guid.Empty;
                }
            }

            return resolvedContentGuids;
        }

        private static string ConstructCacheKey(int objectId)
        {
            return "ContentGuid:" + objectId;
        }

        /// <summary>
        /// Converts each link to its catalog object ID and passes all IDs as the "ContentList"
        /// table parameter. Each returned row's object ID is converted back to a content link, and
        /// that link's ID becomes the dictionary key. TryAdd leaves any GUID already in the
        /// dictionary unchanged.
        /// </summary>
        private void AddGuidMappings(KeyValuePair<string, IList<ContentReference>> contentLinksForCommand, ref ConcurrentDictionary<int, Guid> guidMappingList)
        {
            var contentLinks = contentLinksForCommand.Value;
            var ids = contentLinks.Select(x => _referenceConverter.GetObjectId(x)).ToList();

			//single content typed commands are used, can safely take the type from the first content link (this type is also used to set up guid cache)
			var firstContentType = _referenceConverter.GetContentType(contentLinks[0]);

            var cmd = CatalogDataHelper.CreateDataCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            // The procedure name chosen by GetCommandsForContentLinks is both the dictionary key
            // and the command text.
            cmd.CommandText = contentLinksForCommand.Key;
            cmd.Parameters.Add(new DataParameter("ContentList", CreateIdTable("ContentId", ids)));

            using (var dataReader = DataService.LoadReader(cmd).DataReader)
            {
                while (dataReader.Read())
                {
                    var objectId = (int)dataReader["Id"];
                    // Every row is rebuilt with the first link's content type and version 0. This
                    // is correct only because each group contains a single content type.
                    var contentLink = _referenceConverter.GetContentLink(objectId, firstContentType, 0);

                    // Guid.Parse throws if the column text is not a GUID, which stops the rest of
                    // this batch and the whole call.
                    guidMappingList.TryAdd(contentLink.ID, Guid.Parse(dataReader["ContentGuid"].ToString()));
                }
            }
        }

        /// <summary>
        /// The whole dictionary is built before it is returned, so a reference of an unsupported
        /// type throws before any stored procedure runs.
        /// </summary>
        private Dictionary<string, IList<ContentReference>> GetCommandsForContentLinks(IEnumerable<ContentReference> contentLinks)
        {
            var dictionary = new Dictionary<string, IList<ContentReference>>();

            foreach (var contentLink in contentLinks)
            {
				var commandText = GetCommandText(contentLink, _contentTypeToBatchProcedureMap);
                if (!dictionary.ContainsKey(commandText))
                {
                    dictionary.Add(commandText, new List<ContentReference>());
                }

                dictionary[commandText].Add(contentLink);
            }

            return dictionary;
        }

        private string GetCommandText(ContentReference contentLink, Dictionary<CatalogContentType, string> contentTypeToProcedureMap)
        {
            var contentType = _referenceConverter.GetContentType(contentLink);
            string selectCommandText;

            // Any content type missing from the given map, meaning anything other than catalog,
            // node or entry, raises ArgumentException naming the reference.
            if (!contentTypeToProcedureMap.TryGetValue(contentType, out selectCommandText))
                throw new ArgumentException(string.Format("The content with ContentReference {0} must be a CatalogEntry, CatalogNode or Catalog", contentLink), "contentLink");

            return selectCommandText;
        }

        /// <summary>
        /// Builds a one-column integer table with one row per ID in input order. For example, IDs 5
        /// and 9 give two rows under "ContentId", and empty input gives a table with no rows.
        /// </summary>
        private static DataTable CreateIdTable(string columnName, IEnumerable<int> ids)
        {
            var table = new DataTable();
            table.Columns.Add(new DataColumn(columnName, typeof(int)));

            foreach (var id in ids)
            {
                var row = table.NewRow();
                row[columnName] = id;
                table.Rows.Add(row);
            }

            return table;
        }
    }
}
