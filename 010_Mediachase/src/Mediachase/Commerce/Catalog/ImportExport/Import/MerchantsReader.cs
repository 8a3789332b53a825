/*
 * Streams Merchant elements from the import context and adds a merchant row for each name not
 * already stored, giving it a new Guid. Existing merchants are loaded once before the loop, and
 * rows are saved in batches through CatalogEntryAdmin, with a fresh admin after each save.
 */
using Mediachase.Commerce.Catalog.Data;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class MerchantsReader
    {
        private readonly CatalogImportContext _context;

        public MerchantsReader(CatalogImportContext context)
        {
            _context = context;
        }

        public void Read()
        {
            var admin = new CatalogEntryAdmin();

            var merchProcessed = 0;
            var dto = CatalogContext.Current.GetMerchantsDto();

            foreach (var xmlMerchant in _context.StreamElements("Merchant"))
            {
                var newMerchant = admin.CurrentDto.Merchant.NewMerchantRow();
                newMerchant.MerchantId = System.Guid.NewGuid();
                newMerchant.Name = xmlMerchant.Get("Name");

                // The name is placed inside a DataTable.Select filter, so single quotes are
                // doubled: O'Brien becomes 'O''Brien'.
                if (dto.Merchant.Select("Name = '" + newMerchant.Name.Replace("'", "''") + "'").Length == 0)
                {
                    admin.CurrentDto.Merchant.Rows.Add(newMerchant);
                    merchProcessed++;
                }

                // The count only rises for added rows, so it is 0 at the start and after a run of
                // skipped names. It can then hit a multiple of the batch frequency again. Save
                // writes only when the DTO has changes.
                if (merchProcessed % _context.BatchSaveFrequencyForMerchants == 0)
                {
                    Save(admin);
                    admin = new CatalogEntryAdmin();
                }
            }
            // Saves whatever remains after the last full batch.
            Save(admin);
        }

        protected virtual void Save(CatalogEntryAdmin admin)
        {
            if (admin.CurrentDto.HasChanges())
            {
                admin.SaveMerchants();
            }
        }
    }
}
