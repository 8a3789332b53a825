/*
 * Finds URI segments in conflict within the same parent, language and catalog. GetResultsFromDb
 * streams one row per conflicting node or entry from a stored procedure. GetConflicts groups those
 * rows by segment, language, parent node and catalog, and splits each group's ids into entry ids
 * and node ids.
 */
using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Catalog.Internal
{
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Transient)]
    public class UriSegmentConflictAnalyzer
    {
        private readonly IConnectionStringHandler _connectionHandler;
        /// <summary>
        /// One database row describes an entry or a node; whichever id column is null is stored as
        /// 0.
        /// </summary>
        private class SingleConflictItem
        {
	            public string UriSegment { get; set; }

	            public string LanguageCode { get; set; }

	            public int ParentNodeId { get; set; }

	            public int CatalogId { get; set; }

            public int EntryId { get; set; }

            public int NodeId { get; set; }
        }

        public UriSegmentConflictAnalyzer(IConnectionStringHandler connectionHandler)
        {
            _connectionHandler = connectionHandler;
	        }

        /// <summary>
        /// Gets all of the conflicts in the catalog.
        /// </summary>
        public IEnumerable<UriSegmentConflict> GetConflicts()
        {
            var items = GetResultsFromDb();

            // Filtering x > 0 drops the zeros left by null columns. For example, rows (entry 5,
            // node 0) and (entry 0, node 9) with the same key become one conflict with EntryIds
            // [5] and NodeIds [9]. The final ToList runs the lazy iterator, so the reader opens
            // and closes within this call.
            return items.GroupBy(x => new { x.UriSegment, x.LanguageCode, x.ParentNodeId, x.CatalogId })
                .Select(g => new UriSegmentConflict(g.Key.UriSegment,g.Key.LanguageCode,g.Key.ParentNodeId, g.Key.CatalogId, g.Select(x => x.EntryId).Where(x => x>0).ToList(), g.Select(x => x.NodeId).Where(x => x > 0).ToList()))
                .ToList();
        }

        private IEnumerable<SingleConflictItem> GetResultsFromDb()
        {
            // Unlike CatalogDataHelper.CreateDataCommand, this sets no command timeout.
            var command = new DataCommand
            {
                ConnectionString = _connectionHandler.Commerce.ConnectionString,
                CommandType = System.Data.CommandType.StoredProcedure,
                CommandText = "calretec_CatalogItemSeo_FindUriSegmentConflicts"
            };

            using (var reader = DataService.LoadReader(command).DataReader)
            {
                // Ordinals are looked up once before the loop, and a missing column name throws
                // here before any row is read.
                var uriSegmentColumn = reader.GetOrdinal("UriSegment");
                var languageCodeColumn = reader.GetOrdinal("LanguageCode");
                var parentNodeIdColumn = reader.GetOrdinal("ParentNodeId");
                var catalogIdColumn = reader.GetOrdinal("CatalogId");

                var catalogEntryIdColumn = reader.GetOrdinal("CatalogEntryId");
                var catalogNodeIdColumn = reader.GetOrdinal("CatalogNodeId");

                while (reader.Read())
                {
                    yield return new SingleConflictItem
                    {
                        UriSegment = (string)reader[uriSegmentColumn],
                        LanguageCode = (string)reader[languageCodeColumn],
                        ParentNodeId = (int)reader[parentNodeIdColumn],
                        CatalogId = (int)reader[catalogIdColumn],
                        EntryId = reader.IsDBNull(catalogEntryIdColumn) ? 0 : (int) reader[catalogEntryIdColumn],
                        NodeId = reader.IsDBNull(catalogNodeIdColumn) ? 0 : (int)reader[catalogNodeIdColumn],
                    };
                }
            }
        }
	    }
}
