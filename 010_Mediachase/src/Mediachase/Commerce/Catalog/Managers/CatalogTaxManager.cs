using System.Data;
using System.Linq;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Internal;
using Mediachase.Commerce.Storage;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Catalog.Managers
{
    /// <summary>
    /// Reads and saves the tax categories of catalog entries.
    /// </summary>
    public static class CatalogTaxManager
    {
        /// <summary>
        /// Gets all tax categories.
        /// </summary>
        public static CatalogTaxDto GetTaxCategories()
        {
            return Load("calretec_TaxCategory_List");
        }

        /// <summary>
        /// Gets the tax category with the given name.
        /// </summary>
        public static CatalogTaxDto GetTaxCategoryByName(string name)
        {
            return Load("calretec_TaxCategory_GetByName", new DataParameter("Name", name, DataParameterType.NVarChar));
        }

        /// <summary>
        /// Gets the tax category with the given id.
        /// </summary>
        public static CatalogTaxDto GetTaxCategoryByTaxCategoryId(int taxCategoryId)
        {
            return Load("calretec_TaxCategory_GetById", new DataParameter("TaxCategoryId", taxCategoryId, DataParameterType.Int));
        }

        /// <summary>
        /// Gets the name of the tax category with the given id, or an empty string.
        /// </summary>
        public static string GetTaxCategoryNameById(int taxCategoryId)
        {
            var row = GetTaxCategoryByTaxCategoryId(taxCategoryId).TaxCategory.FirstOrDefault();
            return row == null ? string.Empty : row.Name;
        }

        /// <summary>
        /// Saves the added, changed and deleted tax categories.
        /// </summary>
        public static void SaveTaxCategory(CatalogTaxDto dto)
        {
            using (var scope = new TransactionScope())
            {
                DataHelper.SaveDataSetSimple(CatalogDataHelper.CreateDataCommand(), dto, "TaxCategory");
                scope.Complete();
            }
        }

        private static CatalogTaxDto Load(string storedProcedure, params DataParameter[] parameters)
        {
            var dto = new CatalogTaxDto();
            var command = CatalogDataHelper.CreateDataCommand();
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = storedProcedure;
            command.TableMapping = DataHelper.MapTables("TaxCategory");
            command.DataSet = dto;
            foreach (var parameter in parameters)
            {
                command.Parameters.Add(parameter);
            }

            DataService.LoadDataSet(command);
            return dto;
        }
    }
}
