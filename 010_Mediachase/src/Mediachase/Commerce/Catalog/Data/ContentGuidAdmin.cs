/*
 * Maps catalog content between its ContentReference and its content GUID by calling stored
 * procedures and reading the first row of each result. A GUID is resolved through one lookup
 * procedure that returns both the entity id and its catalog content type, which the
 * ReferenceConverter turns into a content link. The reverse direction picks a per-type procedure
 * from a map keyed by content type. Two internal helpers return bare entity ids, one for a single
 * GUID and one for a batch sent as a table parameter. Misses come back as EmptyReference,
 * Guid.Empty or -1 rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EPiServer.Core;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog.Internal;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Catalog.Data
{
    /// <summary>
    /// Transient, so the container builds a new instance, with its own procedure map, each time one
    /// is resolved.
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Transient)]
    [Obsolete("This type is no longer used. Will remain at least until Aug 2020")]
    public class ContentGuidAdmin
    {
        /// <summary>
        /// Only these three content types have a procedure; any other type makes GetCommandText
        /// throw.
        /// </summary>
        private readonly Dictionary<CatalogContentType, string> _contentTypeToProcedureMap = new Dictionary<CatalogContentType, string>()
            {
                { CatalogContentType.Catalog, "[calretec_GuidCatalog_Get]" },
                { CatalogContentType.CatalogEntry, "[calretec_GuidEntry_Get]" },
                { CatalogContentType.CatalogNode, "[calretec_GuidNode_Get]" }
            };

        private readonly ReferenceConverter _referenceConverter;

        public ContentGuidAdmin(ReferenceConverter referenceConverter)
        {
            _referenceConverter = referenceConverter;
        }

        public virtual ContentReference ResolveContentLink(Guid contentGuid)
        {
            using (IDataReader reader = GetEntityByContentGuid(contentGuid).DataReader)
            {
                if (reader.Read())
                {
                    // Column 1 holds the content type as an int and is cast straight to the enum;
                    // column 0 is the entity id.
                    var contentType = (CatalogContentType)reader.GetInt32(1);

                    // Only the first row is used; when there is no row, control falls through to
                    // EmptyReference.
                    return _referenceConverter.GetContentLink(reader.GetInt32(0), contentType, 0);
                }
            }

            return ContentReference.EmptyReference;
        }

        /// <summary>
        /// The ReferenceConverter supplies the object id sent as CatalogEntityId and, through
        /// GetCommandText, the content type that picks the procedure. An unmapped type throws
        /// ArgumentException before the database is called.
        /// </summary>
        public virtual Guid ResolveContentGuid(ContentReference contentLink)
        {
            int id = _referenceConverter.GetObjectId(contentLink);
            DataCommand dc = CatalogDataHelper.CreateDataCommand();
            dc.CommandText = GetCommandText(contentLink, _contentTypeToProcedureMap);
            dc.Parameters = new DataParameters
            {
                new DataParameter("CatalogEntityId", id, DataParameterType.Int),
                
            };


            using (IDataReader reader = DataService.LoadReader(dc).DataReader)
            {
                if (reader.Read())
                {
                    // Column 0 of the first row is the GUID; with no row the method returns
                    // Guid.Empty.
                    return reader.GetGuid(0);
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Looks up the entity with the provided guid. Returns its id or -1 if the guid is not found.
        /// </summary>
        /// <param name="contentGuid">The guid to look for</param>
        /// <returns>Either the entity id or -1</returns>
        internal int GetEntityIdByContentGuid(Guid contentGuid)
        {
            using (IDataReader reader = GetEntityByContentGuid(contentGuid).DataReader)
            {
                if (reader.Read())
                {
                    return reader.GetInt32(0);
                }
            }
            return -1;
        }

        /// <summary>
        /// Sends all GUIDs as one table parameter and maps each returned ContentGuid to its
        /// CatalogEntryId; GUIDs with no match are simply absent from the result.
        /// </summary>
        internal IDictionary<Guid, int> GetEntityIdsByContentGuids(IEnumerable<Guid> contentGuids)
        {
            var ids = new Dictionary<Guid, int>();
            var table = global::Mediachase.Commerce.Catalog.Internal.CatalogDataHelper.CreateCatalogContentGuidIdTable(contentGuids);
            var dc = CatalogDataHelper.CreateDataCommand();
            dc.CommandText = "calretec_GetCatalogEntryIdsByContentGuids";
            dc.Parameters = new DataParameters
            {
                new DataParameter("CatalogGuids", table)
            };
            using (var reader = DataService.LoadReader(dc).DataReader)
            {
                while (reader.Read())
                {
                    // Dictionary.Add throws ArgumentException if the procedure returns the same
                    // ContentGuid twice.
                    ids.Add(((Guid)reader["ContentGuid"]), ((int)reader["CatalogEntryId"]));
                }
            }

            return ids;
        }

        /// <summary>
        /// Shared by ResolveContentLink and GetEntityIdByContentGuid; the caller owns the returned
        /// reader and must dispose it.
        /// </summary>
        private DataResult GetEntityByContentGuid(Guid contentGuid)
        {
            DataCommand dt = CatalogDataHelper.CreateDataCommand();
            dt.CommandText = "[calretec_Guid_FindEntity]";
            dt.Parameters = new DataParameters
                                {
                                    new DataParameter("ContentGuid", contentGuid, DataParameterType.UniqueIdentifier)

                                };
            return DataService.LoadReader(dt);
        }

        private string GetCommandText(ContentReference contentLink, Dictionary<CatalogContentType, string> contentTypeToProcedureMap)
        {
            CatalogContentType contentType = _referenceConverter.GetContentType(contentLink);
            string commandText;
            if (!contentTypeToProcedureMap.TryGetValue(contentType, out commandText ))
            {
                throw new ArgumentException(string.Format("The content with ContentReference {0} must be a CatalogEntry, CatalogNode or Catalog", contentLink), "contentLink");
            }

            return commandText;
        }

    }
}
