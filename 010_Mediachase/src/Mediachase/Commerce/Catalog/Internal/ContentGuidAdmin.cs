/*
 * Translates between content guids and catalog content references by calling stored procedures
 * through DataCommands from CatalogDataHelper. Lookups from a guid share GetEntityByContentGuid,
 * whose reader yields the object id in column 0 and the content type in column 1.
 * ResolveContentLink combines both through ReferenceConverter, while GetEntityIdByContentGuid
 * reads only the id. The reverse lookup picks a procedure per content type from a map keyed by the
 * reference's type. Misses return EmptyReference, Guid.Empty or -1 rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EPiServer.Core;
using EPiServer.ServiceLocation;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Catalog.Internal
{
    /// <summary>
    /// Manages usage of guids for catalog related content
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Transient)]
    public class ContentGuidAdmin
    {
        private readonly ReferenceConverter _referenceConverter;

        /// <summary>
        /// Only these three content types have a guid lookup; a reference of any other type makes
        /// GetCommandText throw ArgumentException.
        /// </summary>
        private readonly Dictionary<CatalogContentType, string> _contentTypeToProcedureMap = new Dictionary
            <CatalogContentType, string>
        {
            {CatalogContentType.Catalog, "[calretec_GuidCatalog_Get]"},
            {CatalogContentType.CatalogEntry, "[calretec_GuidEntry_Get]"},
            {CatalogContentType.CatalogNode, "[calretec_GuidNode_Get]"}
        };

        /// <summary>
        /// Creates a new instance of <see cref="ContentGuidAdmin"/>
        /// </summary>
        public ContentGuidAdmin(ReferenceConverter referenceConverter)
        {
            _referenceConverter = referenceConverter;
        }
        
        /// <summary>
        /// Returns the content reference for a catalog content by its unique guid
        /// </summary>
        public virtual ContentReference ResolveContentLink(Guid contentGuid)
        {
            using (IDataReader reader = GetEntityByContentGuid(contentGuid).DataReader)
            {
                // Only the first row is read; any further rows are ignored.
                if (reader.Read())
                {
                    CatalogContentType contentType = (CatalogContentType) reader.GetInt32(1);
                    return _referenceConverter.GetContentLink(reader.GetInt32(0), contentType, 0);
                }
            }
            return ContentReference.EmptyReference;
        }

        /// <summary>
        /// Returns the guid for a catalog content by its current permanent link
        /// </summary>
        public virtual Guid ResolveContentGuid(ContentReference contentLink)
        {
            // The object id is only unique within its content type, so GetCommandText chooses the
            // procedure from the same reference's type before the id is sent.
            int entryId = _referenceConverter.GetObjectId(contentLink);
            DataCommand db = CatalogDataHelper.CreateDataCommand();
            db.CommandText = GetCommandText(contentLink, _contentTypeToProcedureMap);
            db.Parameters = new DataParameters { new DataParameter("CatalogEntityId", entryId, DataParameterType.Int) };

            using (IDataReader reader = DataService.LoadReader(db).DataReader)
            {
                if (reader.Read())
                {
                    return reader.GetGuid(0);
                }
            }
            return Guid.Empty;
        }

        internal int GetEntityIdByContentGuid(Guid contentGuid)
        {
            using (var reader = GetEntityByContentGuid(contentGuid).DataReader)
            {
                if (reader.Read())
                {
                    return reader.GetInt32(0);
                }
            }
            // -1 signals no match, since a found id comes straight from column 0.
            return -1;
        }

        internal IDictionary<Guid, int> GetEntityIdsByContentGuids(IEnumerable<Guid> contentGuids)
        {
            var results = new Dictionary<Guid, int>();

            // All guids travel as one table-valued parameter, so the lookup is a single round trip
            // however many guids are given.
            var contentGuidTable = CatalogDataHelper.CreateCatalogContentGuidIdTable(contentGuids);

            DataCommand command = CatalogDataHelper.CreateDataCommand();

            command.CommandText = "calretec_GetCatalogEntryIdsByContentGuids";
            command.Parameters = new DataParameters();
            command.Parameters.Add(new DataParameter("CatalogGuids", contentGuidTable));

            using (IDataReader reader = DataService.LoadReader(command).DataReader)
            {
                while (reader.Read())
                {
                    // Dictionary.Add throws ArgumentException if the procedure returns the same
                    // ContentGuid twice; guids with no match simply get no key.
                    results.Add((Guid)reader["ContentGuid"], (int)reader["CatalogEntryId"]);
                }
            }

            return results;
        }

        /// <summary>
        /// Returns the DataResult unread; each caller disposes its DataReader in a using block.
        /// </summary>
        private DataResult GetEntityByContentGuid(Guid contentGuid)
        {
            DataCommand db = CatalogDataHelper.CreateDataCommand();
            db.CommandText = "[calretec_Guid_FindEntity]";
            db.Parameters = new DataParameters { new DataParameter("ContentGuid", contentGuid, DataParameterType.UniqueIdentifier) };
            return DataService.LoadReader(db);
        }

        private string GetCommandText(ContentReference contentLink, Dictionary<CatalogContentType, string> contentTypeToProcedureMap)
        {
            CatalogContentType contentType = _referenceConverter.GetContentType(contentLink);
            string procedure;
            if (!contentTypeToProcedureMap.TryGetValue(contentType, out procedure))
            {
                throw new ArgumentException(
                    $"The content with ContentReference {contentLink} must be a CatalogEntry, CatalogNode or Catalog",
                    nameof(contentLink)
                );
            }

            return procedure;
        }
    }
}
