/*
 * Collects one batch of imported entries so they can be saved together: the entry DTO plus the
 * meta objects, inventory records and prices gathered for those entries. Clear then resets the
 * batch for reuse. Prices and inventory are keyed by a CatalogKey built from the entry row, and
 * meta objects by the row's position in Dto.CatalogEntry.
 */
using System.Collections.Generic;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Pricing;
using Mediachase.MetaDataPlus;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class EntrySaveInfo
    {
        public IDictionary<int, Dictionary<string, MetaObject>> MetaObjects { get; }
        public IDictionary<CatalogKey, IList<InventoryRecord>> InventoryRecords { get; }
        public IDictionary<CatalogKey, IList<IPriceValue>> PriceGroups { get; }
        public CatalogEntryDto Dto { get; }

        public EntrySaveInfo()
        {
            PriceGroups = new Dictionary<CatalogKey, IList<IPriceValue>>();
            InventoryRecords = new Dictionary<CatalogKey, IList<InventoryRecord>>();
            MetaObjects = new Dictionary<int, Dictionary<string, MetaObject>>();

            Dto = new CatalogEntryDto();
        }

        public void AddPriceGroup(CatalogEntryDto.CatalogEntryRow row, IList<IPriceValue> prices)
        {
            // Dictionary.Add throws on a repeated key, so each entry row gets at most one call per
            // batch.
            PriceGroups.Add(new CatalogKey(row), prices);
        }

        public void AddMetaObjects(CatalogEntryDto.CatalogEntryRow row, Dictionary<string, MetaObject> metaObjects)
        {
            // The row should already be in Dto.CatalogEntry. Its index is only meaningful until
            // Dto is cleared, which Clear does together with this dictionary.
            MetaObjects.Add(Dto.CatalogEntry.Rows.IndexOf(row), metaObjects);
        }

        public void AddInventoryRecords(CatalogEntryDto.CatalogEntryRow row, IList<InventoryRecord> inventories)
        {
            InventoryRecords.Add(new CatalogKey(row), inventories);
        }

        public void Clear()
        {
            PriceGroups.Clear();
            InventoryRecords.Clear();
            Dto.Clear();
            MetaObjects.Clear();
        }
    }
}
