/*
 * Builds the database commands and table-valued parameters used by catalog data access.
 * CreateDataCommand points a DataCommand at the Commerce connection string with the configured
 * command timeout. The two table builders turn id/code pairs or content guids into DataTables
 * whose column names and types the receiving stored procedure parameter must match.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.Options;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Catalog.Internal
{
    internal static class CatalogDataHelper
    {
        /// <summary>
        /// The handler is resolved on first use rather than when the type loads, so the service
        /// locator must be configured before CreateDataCommand is first called.
        /// </summary>
        static readonly Lazy<IConnectionStringHandler> ConnectionHandler = new Lazy<IConnectionStringHandler>(() => ServiceLocator.Current.GetInstance<IConnectionStringHandler>());

        private static Injected<IOptions<CatalogOptions>> _catalogOptions;

        /// <summary>
        /// Creates a configured DataCommand
        /// </summary>
        /// <returns>A configured <see cref="DataCommand"/> for the Commerce database</returns>
        internal static DataCommand CreateDataCommand()
        {
            return new DataCommand
            {
                ConnectionString = ConnectionHandler.Value.Commerce.ConnectionString,
                CommandTimeout = _catalogOptions.Service.Value.CommandTimeout,
            };
        }

        internal static DataTable CreateCatalogCodeIdTable(IEnumerable<CatalogCodeId> CatalogCodeIds)
        {
            DataTable table = new DataTable();
            table.Columns.Add("ObjectId", typeof(Int32));
            table.Columns.Add("Code", typeof(string));

            foreach (var item in CatalogCodeIds)
            {
                // Rows.Add fills columns by position, so Id lands in ObjectId and Code in Code;
                // reordering the columns above would swap them.
                table.Rows.Add(item.Id, item.Code);
            }

            return table;
        }

        internal static DataTable CreateCatalogContentGuidIdTable(IEnumerable<Guid> contentGuids)
        {
            var table = new DataTable();
            table.Columns.Add("ContentGuid", typeof(Guid));

            foreach (var item in contentGuids)
            {
                table.Rows.Add(item);
            }

            return table;
        }
    }
}
