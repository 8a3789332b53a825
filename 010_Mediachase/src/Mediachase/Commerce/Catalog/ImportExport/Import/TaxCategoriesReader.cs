/*
 * Imports tax categories by name from streamed TaxCategory elements into a copy of the stored
 * table. Only names not already present are added, and existing categories are left unchanged.
 * Pending rows are saved periodically and at the end.
 */
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Extensions;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class TaxCategoriesReader
    {
        private readonly CatalogImportContext _context;

        public TaxCategoriesReader(CatalogImportContext context)
        {
            _context = context;
        }

        public void Read()
        {
            var itemCounter = 0;
            var workingDto = (CatalogTaxDto)CatalogTaxManager.GetTaxCategories().Copy();

            foreach (var xTaxCategory in _context.StreamElements("TaxCategory"))
            {
                var row = workingDto.TaxCategory.NewTaxCategoryRow();

                row.Name = xTaxCategory.GetStringOrEmpty("Name");

                // Quotes are doubled so the name is matched literally in the filter. A missing
                // name is read as empty text and is matched like any other name.
                var rows = workingDto.TaxCategory.Select($"Name = '{row.Name.Replace("'", "''")}'");

                if (rows.Length == 0)
                {
                    workingDto.TaxCategory.Rows.Add(row);
                    itemCounter++;
                }

                // Counts only added rows, so while the counter is on a multiple of the frequency,
                // for example 0 before the first addition, Save is attempted for each element.
                if (itemCounter % _context.BatchSaveFrequencyForTaxCategories == 0)
                    Save(workingDto);
            }

            Save(workingDto);
        }

        protected virtual void Save(CatalogTaxDto workingDto)
        {
            if (workingDto.HasChanges())
            {
                CatalogTaxManager.SaveTaxCategory(workingDto);
            }
        }
    }
}
