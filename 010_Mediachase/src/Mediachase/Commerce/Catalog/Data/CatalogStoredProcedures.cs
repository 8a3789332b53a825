/*
 * Runs two catalog stored procedures that return the entries under a set of catalogs or catalog
 * nodes, each read as an id and code pair. Both pass their ids through CreateIdTable, which turns
 * them into a one-column table sent as a single table-valued parameter. Both then read every row
 * before the reader is closed.
 */
using System.Collections.Generic;
using System.Data;
using Mediachase.Commerce.Catalog.Internal;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Catalog.Data
{
    internal static class CatalogStoredProcedures
    {
        /// <summary>
        /// One result row: column 0 of the reader is the entry id and column 1 is its code.
        /// </summary>
        public class GetAllEntriesResult
        {
            public int CatalogEntryId { get; set; }
            public string CatalogEntryCode { get; set; }
        }

        /// <summary>
        /// Returns entries in the order the procedure yields them; an empty id list still sends a
        /// table, just one with no rows.
        /// </summary>
        public static IList<GetAllEntriesResult> GetAllEntriesInCatalogs(IEnumerable<int> catalogIds)
        {
            var dc = CatalogDataHelper.CreateDataCommand();

            dc.CommandType = CommandType.StoredProcedure;
            dc.CommandText = "calretec_Catalog_GetAllChildEntries";

            dc.Parameters.Add(new DataParameter("catalogIds", CreateIdTable("CatalogId", catalogIds)));

            DataResult result = DataService.LoadReader(dc);

            var rows = new List<GetAllEntriesResult>();
            // Disposing the reader here means the list is fully built before it is returned.
            using (IDataReader reader = result.DataReader)
            {
                while (reader.Read())
                {
                    rows.Add(new GetAllEntriesResult
                    {
                        CatalogEntryId = reader.GetInt32(0),
                        CatalogEntryCode = reader.GetString(1)
                    });
                }
            }
            return rows;
        }

        public static IEnumerable<GetAllEntriesResult> GetAllEntriesInNodes(IEnumerable<int> catalogNodeIds)
        {
            var dc = CatalogDataHelper.CreateDataCommand();

            dc.CommandType = CommandType.StoredProcedure;
            dc.CommandText = "calretec_CatalogNode_GetAllChildEntries";

            dc.Parameters.Add(new DataParameter("catalogNodeIds", CreateIdTable("CatalogNodeId", catalogNodeIds)));

            DataResult result = DataService.LoadReader(dc);

            // Rows go into a HashSet, but GetAllEntriesResult as shown keeps default reference
            // equality, so each row read is added as its own element; the set's enumeration order
            // is not defined.
            var rows = new HashSet<GetAllEntriesResult>();
            using (IDataReader reader = result.DataReader)
            {
                while (reader.Read())
                {
                    rows.Add(new GetAllEntriesResult
                    {
                        CatalogEntryId = reader.GetInt32(0),
                        CatalogEntryCode = reader.GetString(1)
                    });
                }
            }
            return rows;
        }

        /// <summary>
        /// Builds a single int column named by columnName, with one row per id in input order;
        /// duplicates are kept and an empty sequence gives the column with no rows. For example,
        /// ("CatalogId", [3, 7]) gives two rows, 3 and 7.
        /// </summary>
        public static DataTable CreateIdTable(string columnName, IEnumerable<int> catalogNodeIds)
        {
            var dataTable = new DataTable();
            dataTable.Columns.Add(new DataColumn(columnName, typeof (int)));

            foreach (var id in catalogNodeIds)
            {
                var dr = dataTable.NewRow();
                dr[columnName] = id;

                dataTable.Rows.Add(dr);
            }

            return dataTable;
        }
    }
}
