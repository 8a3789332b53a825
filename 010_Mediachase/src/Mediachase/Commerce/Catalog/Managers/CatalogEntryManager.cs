using System.Data;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Internal;
using Mediachase.Commerce.Storage;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Catalog.Managers
{
    /// <summary>
    /// Reads the data shared by catalog entries.
    /// </summary>
    public static class CatalogEntryManager
    {
        /// <summary>
        /// Gets all merchants, in the Merchant table of a <see cref="CatalogEntryDto"/>.
        /// </summary>
        public static CatalogEntryDto GetMerchants()
        {
            var dto = new CatalogEntryDto();
            var command = CatalogDataHelper.CreateDataCommand();
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "calretec_Merchant_List";
            command.TableMapping = DataHelper.MapTables("Merchant");
            command.DataSet = dto;
            DataService.LoadDataSet(command);
            return dto;
        }
    }
}
