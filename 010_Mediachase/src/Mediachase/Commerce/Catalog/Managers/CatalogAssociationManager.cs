using System.Collections.Generic;
using System.Data;
using System.Linq;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Internal;
using Mediachase.Commerce.Storage;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Catalog.Managers
{
    /// <summary>
    /// Reads the associations of catalog entries.
    /// </summary>
    public static class CatalogAssociationManager
    {
        /// <summary>
        /// Reads the associations of the given entries, with their entries and the association
        /// types, from the database without the cache.
        /// </summary>
        /// <param name="catalogEntryIds">The ids of the entries that own the associations.</param>
        public static CatalogAssociationDto GetCatalogAssociationDtoByEntryIdsNonCached(IEnumerable<int> catalogEntryIds)
        {
            var dto = new CatalogAssociationDto();
            var command = CatalogDataHelper.CreateDataCommand();
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "calretec_CatalogAssociation_GetByEntryIds";
            command.TableMapping = DataHelper.MapTables("AssociationType", "CatalogAssociation", "CatalogEntryAssociation");
            command.DataSet = dto;
            command.Parameters.Add(new DataParameter("Keys", CatalogDataHelper.CreateCatalogCodeIdTable(catalogEntryIds.Select(id => new CatalogCodeId(id)))));
            DataService.LoadDataSet(command);
            return dto;
        }
    }
}
