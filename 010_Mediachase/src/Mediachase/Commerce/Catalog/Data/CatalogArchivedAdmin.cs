/*
 * Keeps track of a hidden system catalog that holds archived catalog nodes and entries, and stores
 * one archive record per archived node or entry. Constructing an instance looks up that catalog by
 * a fixed GUID, or creates it if it is missing, and caches its id in a static field shared by
 * every instance and by the static members. The add and delete methods call stored procedures
 * through a command that takes its connection string and timeout from injected settings.
 * GetArchives reads the records back. GetInvalidArchiveRelationIds gathers the node and entry ids
 * named in four result sets for the cached archive catalog id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EPiServer.Commerce.Catalog.ContentTypes;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Internal;
using Mediachase.Data.Provider;
using Microsoft.Extensions.Options;

namespace Mediachase.Commerce.Catalog.Data
{
    /// <summary>
    /// The attribute registers the class with the service locator under its own type, so the
    /// injecting constructor is the usual way it gets built.
    /// </summary>
    [ServiceConfiguration(typeof(CatalogArchivedAdmin))]
    public class CatalogArchivedAdmin
    {
        /// <summary>
        /// Contain the GUID of the catalog archived system node
        /// </summary>
        public static readonly Guid CatalogArchivedContentGuid = Guid.Parse("12345678-ABCD-ABCD-ABCD-12345678ABCD");

        private readonly IOptions<CatalogOptions> _catalogOptions;
        private readonly IConnectionStringHandler _connectionStringHandler;

        public const string CatalogArchivedName = "System.Archived";
        /// <summary>
        /// Static, so one value serves all instances, GetCatalogArchivedId and
        /// GetInvalidArchiveRelationIds; it stays null until some instance has been constructed.
        /// </summary>
        private static int? _catalogArchivedId;

        public CatalogArchivedAdmin(
            IOptions<CatalogOptions> catalogOptions,
            IConnectionStringHandler connectionStringHandler)
        {
            _catalogOptions = catalogOptions;
            _connectionStringHandler = connectionStringHandler;
            // Unlike the parameterless constructor, this one looks up or creates the catalog again
            // on every construction.
            _catalogArchivedId = GetArchivedCatalog();
        }

        public CatalogArchivedAdmin()
        {
            _catalogOptions = ServiceLocator.Current.GetInstance<IOptions<CatalogOptions>>();
            _connectionStringHandler = ServiceLocator.Current.GetInstance<IConnectionStringHandler>();
            // The null-coalescing assignment runs the lookup only when no instance has set the
            // cached id yet.
            _catalogArchivedId ??= GetArchivedCatalog();
        }

        /// <summary>
        /// Reading Value on a null Nullable throws InvalidOperationException, so an instance must
        /// be constructed before this property is used.
        /// </summary>
        public static int GetCatalogArchivedId => _catalogArchivedId.Value;

        /// <summary>
        /// Returns the id of the existing catalog whose ContentGuid matches. Otherwise it builds
        /// and saves a new catalog row that is active for fifty years from now and owned by
        /// "SYSTEM".
        /// </summary>
        private static int GetArchivedCatalog()
        {
            var catalogSystem = ServiceLocator.Current.GetInstance<ICatalogSystem>();

            var system = catalogSystem.GetCatalogDto().Catalog.FirstOrDefault(x => CatalogArchivedContentGuid.Equals(x.ContentGuid));
            if (system != null)
            {
                return system.CatalogId;
            }

            var dto = new CatalogDto();
            var catalogRow = dto.Catalog.NewCatalogRow();
            catalogRow.MetaClassId = 0;
            catalogRow.IsActive = true;
            catalogRow.Name = CatalogArchivedName;
            catalogRow.StartDate = DateTime.Now;
            catalogRow.EndDate = DateTime.Now.AddYears(50);
            catalogRow.Modified = DateTime.UtcNow;
            catalogRow.Created = DateTime.UtcNow;
            catalogRow.CreatorId = "SYSTEM";
            catalogRow.IsPrimary = true;
            catalogRow.SortOrder = 0;
            catalogRow.ContentGuid = CatalogArchivedContentGuid;
            catalogRow.Owner = "SYSTEM";
            catalogRow.DefaultCurrency = string.Empty;
            catalogRow.DefaultLanguage = "en";
            catalogRow.WeightBase = string.Empty;
            catalogRow.LengthBase = string.Empty;

            // A row from NewCatalogRow starts out detached, so it is added to the table here;
            // without this, SaveCatalog would get an empty table.
            if (catalogRow.RowState == DataRowState.Detached)
            {
                dto.Catalog.AddCatalogRow(catalogRow);
            }

            catalogSystem.SaveCatalog(dto);

            // The dto holds only this one row, so index 0 is the catalog just saved.
            return dto.Catalog[0].CatalogId;
        }

        /// <summary>
        /// Each call builds a new command, so parameters and command text set by one caller never
        /// carry over to another.
        /// </summary>
        private DataCommand CreateDataCommand()
        {
            return new DataCommand
            {
                ConnectionString = _connectionStringHandler.Commerce.ConnectionString,
                CommandTimeout = _catalogOptions.Value.CommandTimeout
            };
        }

        /// <summary>
        /// The public wrappers pass exactly one of catalogEntryId and catalogNodeId. Null2DBNull
        /// turns the other into a database null, so a record refers to either a node or an entry.
        /// ArchivedBy is sent as NVarChar of length 256.
        /// </summary>
        private void AddArchive(int? catalogEntryId, int? catalogNodeId, DateTime archivedDate, string archivedBy, int originalCatalogId, int originalParentId)
        {
            var dataCommand = CreateDataCommand();
            dataCommand.CommandText = "calretec_CatalogArchived_Add";
            dataCommand.Parameters = new DataParameters
            {
                new DataParameter("CatalogEntryId", SqlHelper.Null2DBNull(catalogEntryId), DataParameterType.Int),
                new DataParameter("CatalogNodeId", SqlHelper.Null2DBNull(catalogNodeId), DataParameterType.Int),
                new DataParameter("ArchivedDate", archivedDate, DataParameterType.DateTime),
                new DataParameter("OriginalCatalogId", originalCatalogId, DataParameterType.Int),
                new DataParameter("OriginalParentId", originalParentId, DataParameterType.Int),
                new DataParameter("ArchivedBy", archivedBy, DataParameterType.NVarChar, 256)
            };

            DataService.ExecuteNonExec(dataCommand);
        }

        public void AddArchiveNode(int catalogNodeId, DateTime archivedDate, string archivedBy, int originalCatalogId, int originalParentId)
        {
            AddArchive(null, catalogNodeId, archivedDate, archivedBy, originalCatalogId, originalParentId);
        }

        public void AddArchiveEntry(int catalogEntryId, DateTime archivedDate, string archivedBy, int originalCatalogId, int originalParentId)
        {
            AddArchive(catalogEntryId, null, archivedDate, archivedBy, originalCatalogId, originalParentId);
        }

        /// <summary>
        /// The node id comes first here, the reverse of AddArchive, so keep the argument order in
        /// the wrappers below in line with it.
        /// </summary>
        private void DeleteArchive(int? catalogNodeId, int? catalogEntryId)
        {
            var dataCommand = CreateDataCommand();
            dataCommand.CommandText = "calretec_CatalogArchived_Delete";
            dataCommand.Parameters = new DataParameters
            {
                new DataParameter("CatalogEntryId", SqlHelper.Null2DBNull(catalogEntryId), DataParameterType.Int),
                new DataParameter("CatalogNodeId", SqlHelper.Null2DBNull(catalogNodeId), DataParameterType.Int)
            };

            DataService.ExecuteNonExec(dataCommand);
        }

        public void DeleteArchiveNode(int catalogNodeId)
        {
            DeleteArchive(catalogNodeId, null);
        }

        public void DeleteArchiveEntry(int catalogEntryId)
        {
            DeleteArchive(null, catalogEntryId);
        }

        /// <summary>
        /// Reads every archive record returned by the procedure into a list. The list is empty when
        /// there are no rows.
        /// </summary>
        public IList<ArchivedItem> GetArchives()
        {
            var dataCommand = CreateDataCommand();
            dataCommand.CommandType = CommandType.StoredProcedure;
            dataCommand.CommandText = "calretec_CatalogArchived";

            var dataResult = DataService.LoadReader(dataCommand);

            var results = new List<ArchivedItem>();
            using (var dr = dataResult.DataReader)
            {
                while (dr.Read())
                {
                    // Columns are read by position, so the procedure must return them in this
                    // order. Only node id, entry id and ArchivedBy are checked for null; a null in
                    // any other column makes the typed getter throw.
                    results.Add(new ArchivedItem
                    {
                        CatalogArchivedId = dr.GetInt32(0),
                        CatalogNodeId = dr.IsDBNull(1) ? null : dr.GetInt32(1),
                        CatalogEntryId = dr.IsDBNull(2) ? null : dr.GetInt32(2),
                        ArchivedDate = dr.GetDateTime(3),
                        OriginalCatalogId = dr.GetInt32(4),
                        OriginalParentId = dr.GetInt32(5),
                        Name = dr.GetString(6),
                        ArchivedBy = dr.IsDBNull(7) ? null : dr.GetString(7)
                    });
                }
            }

            return results;
        }

        /// <summary>
        /// Static, and it uses CatalogDataHelper's command rather than the instance settings. It
        /// passes the cached archive catalog id, so an instance should have been constructed first.
        /// </summary>
        public static (IList<int> NodeIds, IList<int> EntryIds) GetInvalidArchiveRelationIds()
        {
            var dataCommand = CatalogDataHelper.CreateDataCommand();
            dataCommand.CommandType = CommandType.StoredProcedure;
            dataCommand.CommandText = "calretec_CatalogArchived_InvalidRelations";
            dataCommand.Parameters = new DataParameters
            {
                new DataParameter("ArchiveCatalogId", _catalogArchivedId, DataParameterType.Int)
            };

            var dataResult = DataService.LoadReader(dataCommand);

            var nodeIds = new List<int>();
            var entryIds = new List<int>();
            using (var dr = dataResult.DataReader)
            {
                //Node - Node relation
                while (dr.Read())
                {
                    nodeIds.Add((int)dr["ParentNodeId"]);
                    nodeIds.Add((int)dr["ChildNodeId"]);
                }

                // NextResult moves to the next result set; the four sets must come back in the
                // order of the loops below.
                dr.NextResult();

                //Entry - Entry relation
                while (dr.Read())
                {
                    entryIds.Add((int)dr["ParentEntryId"]);
                    entryIds.Add((int)dr["ChildEntryId"]);
                }

                dr.NextResult();

                //Node - Entry relation
                while (dr.Read())
                {
                    nodeIds.Add((int)dr["CatalogNodeId"]);
                    entryIds.Add((int)dr["CatalogEntryId"]);
                }

                dr.NextResult();

                //Entry association
                while (dr.Read())
                {
                    entryIds.Add((int)dr["AssociationEntryId"]);
                    entryIds.Add((int)dr["EntryId"]);
                }
            }

            // Each row adds both of its ids, so shared ids repeat. For example, node pairs (5,7)
            // and (7,9) give 5,7,7,9, which Distinct reduces to 5,7,9.
            return (nodeIds.Distinct().ToList(), entryIds.Distinct().ToList());
        }
    }
}
