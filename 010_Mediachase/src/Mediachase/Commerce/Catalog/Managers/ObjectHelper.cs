using System.Collections;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.MetaDataPlus;

namespace Mediachase.Commerce.Catalog.Managers
{
    /// <summary>
    /// Reads the meta field values of catalog rows.
    /// </summary>
    public static class ObjectHelper
    {
        /// <summary>
        /// Gets the meta field values of the entry by field name, or null when the entry has no
        /// meta object.
        /// </summary>
        public static Hashtable GetMetaFieldValues(CatalogEntryDto.CatalogEntryRow row)
        {
            return MetaObject.Load(CatalogContext.MetaDataContext, row.CatalogEntryId, row.MetaClassId)?.GetValues();
        }
    }
}
