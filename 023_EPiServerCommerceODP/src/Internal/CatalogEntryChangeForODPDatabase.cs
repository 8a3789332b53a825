/*
 * Stores and reads the catalog entry ids whose changes await a delta export, through three stored
 * procedures on the Commerce connection. Changes are saved in one call as a two-column table. They
 * are read back a page at a time for a catalog and date range, and deleted for a catalog up to a
 * date. No state is kept besides the connection string handler, and each method makes its own
 * database call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EPiServer.ServiceLocation;
using Mediachase.Data.Provider;
using Mediachase.MetaDataPlus.Common;

namespace EPiServer.Commerce.ODP.Internal
{
    [ServiceConfiguration]
    public class CatalogEntryChangeForODPDatabase
    {
        private readonly IConnectionStringHandler _connectionStringHandler;
        private const string EntryIdColumn = "EntryId";
        private const string ModifiedColumn = "Modified";

        public CatalogEntryChangeForODPDatabase(IConnectionStringHandler connectionStringHandler)
        {
            _connectionStringHandler = connectionStringHandler;
        }

        /// <summary>
        /// An iterator: the procedure runs only when the caller starts enumerating, and the reader
        /// is disposed when enumeration ends or the enumerator is disposed. Start and Limit page
        /// the rows as the procedure applies them. Only EntryId is filled; Modified keeps its
        /// default value.
        /// </summary>
        public IEnumerable<CatalogEntryChangeModel> GetCatalogEntryChanges(DateTime fromDate, DateTime toDate, int catalogId, int start, int limit)
        {
            var parameters = new List<DataParameter>
            {
                new DataParameter("FromDate", fromDate),
                new DataParameter("ToDate", toDate),
                new DataParameter("CatalogId", catalogId),
                new DataParameter("Start", start),
                new DataParameter("Limit", limit)
            };

            using (var dataReader = DBHelper.ExecuteReader(
                _connectionStringHandler.Commerce.ConnectionString,
                CommandType.StoredProcedure,
                "calretec_CatalogEntryChange_ODP_Get",
                parameters.ToArray()).DataReader)
            {
                while (dataReader.Read())
                {
                    yield return new CatalogEntryChangeModel
                    {
                        EntryId = GetValueOrDefault<int>(dataReader, EntryIdColumn),
                    };
                }
            }
        }

        /// <summary>
        /// A null sequence does nothing, while an empty one still calls the procedure with an empty
        /// table. All changes go in a single database call.
        /// </summary>
        internal void SaveCatalogEntryChanges(IEnumerable<CatalogEntryChangeModel> changes)
        {
            if (changes is null)
            {
                return;
            }

            DBHelper.ExecuteNonQuery(
                _connectionStringHandler.Commerce.ConnectionString,
                CommandType.StoredProcedure,
                "calretec_CatalogEntryChange_ODP_Insert",
                new DataParameter("Changes", CreateDataTable(changes))
            );
        }

        /// <summary>
        /// Removes the stored changes of one catalog, bounded by toDate as the procedure applies
        /// it.
        /// </summary>
        internal void DeleteCatalogEntryChanges(int catalogId, DateTime toDate)
        {
            var parameters = new List<DataParameter>
            {
                new DataParameter("CatalogId", catalogId),
                new DataParameter("ToDate", toDate),
            };

            DBHelper.ExecuteNonQuery(
                _connectionStringHandler.Commerce.ConnectionString,
                CommandType.StoredProcedure,
                "calretec_CatalogEntryChange_ODP_Delete",
                parameters.ToArray()
            );
        }

        /// <summary>
        /// Builds a table with an EntryId int column and a Modified DateTime column in that order,
        /// one row per change. The sequence is enumerated here, so a lazy Select handed in by the
        /// caller is evaluated at this point.
        /// </summary>
        private DataTable CreateDataTable(IEnumerable<CatalogEntryChangeModel> changes)
        {
            var dt = new DataTable();
            dt.Columns.Add(EntryIdColumn, typeof(int));
            dt.Columns.Add(ModifiedColumn, typeof(DateTime));

            foreach (var change in changes)
            {
                var row = dt.NewRow();
                row[EntryIdColumn] = change.EntryId;
                row[ModifiedColumn] = change.Modified;
                dt.Rows.Add(row);
            }

            return dt;
        }
        /// <summary>
        /// A database null gives default(T), for example 0 for int. Otherwise the value is unboxed,
        /// so T must be the column's exact runtime type.
        /// </summary>
        private T GetValueOrDefault<T>(IDataReader reader, string columnName)
        {
            var ordinalIndex = reader.GetOrdinal(columnName);
            if (!reader.IsDBNull(ordinalIndex))
            {
                return (T)reader.GetValue(ordinalIndex);
            }

            return default;
        }
    }
}
