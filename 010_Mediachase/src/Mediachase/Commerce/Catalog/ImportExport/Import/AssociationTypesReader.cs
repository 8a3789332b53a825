/*
 * Imports association types from streamed AssociationType elements into one working dto. It skips
 * elements with no TypeId and ids already in that dto, and saves the same dto each time the added
 * count reaches a multiple of the batch size, then once more at the end.
 */
using System.Xml.Linq;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Extensions;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    /// <summary>
    /// Facilitates reading association types from xml.
    /// </summary>
    internal class AssociationTypesReader
    {
        private readonly ICatalogSystem _catalogSystem;
        private readonly CatalogImportContext _context;

        public AssociationTypesReader(CatalogImportContext context, ICatalogSystem catalogSystem)
        {
            _catalogSystem = catalogSystem;
            _context = context;
        }

        /// <summary>
        /// Reads an import file detailing association types.
        /// </summary>
        public void Read()
        {
            int totalCount = 0;

            // Every save passes this one growing copy, so each later save also carries the rows
            // added before it.
            CatalogAssociationDto dto = _catalogSystem.GetCatalogAssociationDto(0).Copy();

            foreach (XElement xml in _context.StreamElements("AssociationType"))
            {
                var associationType = dto.AssociationType.NewAssociationTypeRow();
                associationType.AssociationTypeId = xml.GetStringOrEmpty("TypeId");
                // A missing or empty TypeId skips the whole element, Description included.
                if (string.IsNullOrEmpty(associationType.AssociationTypeId))
                {
                    continue;
                }

                associationType.Description = xml.Get("Description");
                // Do not allow duplicate types
                if (dto.AssociationType.Select("AssociationTypeId = '" + associationType.AssociationTypeId.Replace("'", "''") + "'").Length == 0)
                {
                    // Reached only when the filter finds no row with this id; quotes are doubled
                    // so the filter parses, e.g. O'Neil is matched as 'O''Neil'.
                    dto.AssociationType.Rows.Add(associationType);
                    totalCount++;
                }

                // With the default of 20 this saves after the 20th, 40th and later new types.
                if (totalCount % _context.BatchSaveFrequencyForAssociationTypes == 0)
                {
                    _catalogSystem.SaveAssociationType(dto);
                }
            }

            // Saves whatever was added after the last multiple.
            _catalogSystem.SaveAssociationType(dto);
        }
    }
}
