using System;
using System.Linq;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>Tax categories of catalog entries saved and read through the catalog's tax manager.</summary>
    [Collection("ServiceLocator")]
    public class CatalogTaxManagerTests
    {
        [Fact]
        public void Tax_categories_are_added_read_by_name_and_id_renamed_and_deleted_and_a_duplicate_name_is_refused()
        {
            using (new CommerceDatabaseHost())
            {
                string name = "Food-" + Guid.NewGuid().ToString("N").Substring(0, 8);
                var dto = new CatalogTaxDto();
                var row = dto.TaxCategory.NewTaxCategoryRow();
                row.Name = name;
                dto.TaxCategory.AddTaxCategoryRow(row);
                CatalogTaxManager.SaveTaxCategory(dto);
                Assert.True(row.TaxCategoryId > 0);

                var loaded = CatalogTaxManager.GetTaxCategoryByName(name).TaxCategory.Single();
                Assert.Equal(row.TaxCategoryId, loaded.TaxCategoryId);
                Assert.Equal(name, CatalogTaxManager.GetTaxCategoryNameById(row.TaxCategoryId));
                Assert.Contains(CatalogTaxManager.GetTaxCategories().TaxCategory, r => r.Name == name);

                var duplicate = new CatalogTaxDto();
                var again = duplicate.TaxCategory.NewTaxCategoryRow();
                again.Name = name;
                duplicate.TaxCategory.AddTaxCategoryRow(again);
                Assert.ThrowsAny<Exception>(() => CatalogTaxManager.SaveTaxCategory(duplicate));

                var stored = CatalogTaxManager.GetTaxCategoryByTaxCategoryId(row.TaxCategoryId);
                stored.TaxCategory[0].Name = name + "-low";
                CatalogTaxManager.SaveTaxCategory(stored);
                Assert.Equal(name + "-low", CatalogTaxManager.GetTaxCategoryNameById(row.TaxCategoryId));

                stored = CatalogTaxManager.GetTaxCategoryByTaxCategoryId(row.TaxCategoryId);
                stored.TaxCategory[0].Delete();
                CatalogTaxManager.SaveTaxCategory(stored);
                Assert.Equal(string.Empty, CatalogTaxManager.GetTaxCategoryNameById(row.TaxCategoryId));
            }
        }
    }
}
