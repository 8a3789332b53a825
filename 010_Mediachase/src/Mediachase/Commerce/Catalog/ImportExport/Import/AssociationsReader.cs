/*
 * Imports catalog associations from streamed CatalogAssociation elements. Read turns each element
 * into an in-memory MetaCatalogAssociation, with entry codes resolved to ids, and hands full
 * batches to ProcessAssociations. ProcessAssociations builds a fresh dto per batch, looks up the
 * stored associations of that batch's entries, and merges each parsed row with a stored match or
 * adds it as new before saving. The Overwrite flag on the shared context decides whether a stored
 * match takes the imported values or keeps its own.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Extensions;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    /// <summary>
    /// Facilitates reading catalog associations from xml.
    /// </summary>
    internal class AssociationsReader
    {
        private readonly ICatalogSystem _catalogSystem;
        private readonly IdentityResolver _identityResolver;
        private readonly CatalogImportContext _context;

        /// <summary>
        /// One parsed CatalogAssociation element with resolved ids; rows are built from it only in
        /// ProcessAssociations, so each batch starts from an empty dto.
        /// </summary>
        private class MetaCatalogAssociation
        {
            public string AssociationName { get; set; }

            public string Description { get; set; }

            public int SortOrder { get; set; }

            public int CatalogEntryId { get; set; }

            /// <summary>
            /// Filled in Read; children whose entry code does not resolve are left out.
            /// </summary>
            public IList<MetaCatalogEntryAssociation> CatalogEntryAssociations { get; } = new List<MetaCatalogEntryAssociation>();
        }

        /// <summary>
        /// One Association child element: its type, its sort order and the resolved id of the
        /// associated entry.
        /// </summary>
        private class MetaCatalogEntryAssociation
        {
            public string AssociationTypeId { get; set; }

            public int SortOrder { get; set; }

            public int CatalogEntryId { get; set; }
        }

        public AssociationsReader(CatalogImportContext context, ICatalogSystem catalogSystem, IdentityResolver identityResolver)
        {
            _catalogSystem = catalogSystem;
            _identityResolver = identityResolver;
            _context = context;
        }

        /// <summary>
        /// Read an import file for associations.
        /// </summary>
        public void Read()
        {
            // The progress percentage comes from the step's position in ImportSteps, not from the
            // element count.
            _context.ProgressManager.OnEvent("Start importing associations", ImportSteps.StartImportAssociations);

            // use list to make it easy to include more info without writing more linq
            var metaAssociations = new List<MetaCatalogAssociation>();

            int count = 0;

            // Empty elements such as <CatalogAssociation/> are skipped without a warning.
            foreach (var associationxml in _context.StreamElements("CatalogAssociation").Where(x => !x.IsEmpty))
            {
                var entryCode = associationxml.Get("EntryCode");
                var metaAssociation = new MetaCatalogAssociation()
                {
                    AssociationName = associationxml.GetStringOrEmpty("Name"),
                    Description = associationxml.GetStringOrNull("Description"),
                    SortOrder = associationxml.GetIntOrDefault("SortOrder"),
                    CatalogEntryId = _identityResolver.GetEntryIdByCode(entryCode)
                };

                // The resolver returns -1 for a code it cannot find; the whole element and all its
                // children are then dropped with a warning.
                if (metaAssociation.CatalogEntryId == -1)
                {
                    _context.ProgressManager.OnWarning("Entry with code " + entryCode + " does not exist, skipping importing associations", ImportSteps.StartImportAssociations);
                    continue;
                }

                foreach (var associationEntryXml in associationxml.Elements("Association"))
                {
                    var associatedEntryCode = associationEntryXml.Get("EntryCode");
                    var associatedEntryId = _identityResolver.GetEntryIdByCode(associatedEntryCode);

                    // Only this child is dropped; the rest of the association is still imported.
                    if (associatedEntryId == -1)
                    {
                        _context.ProgressManager.OnWarning("Associated entry with code " + associatedEntryCode + " does not exist, skipping importing associations", ImportSteps.StartImportAssociations);
                        continue;
                    }

                    metaAssociation.CatalogEntryAssociations.Add(
                        new MetaCatalogEntryAssociation()
                        {
                            AssociationTypeId = associationEntryXml.Get("Type"),
                            SortOrder = associationEntryXml.GetIntOrDefault("SortOrder"),
                            CatalogEntryId = associatedEntryId
                        });

                }

                // add to list of meta associations
                metaAssociations.Add(metaAssociation);
                // Cumulative across batches, so each progress message reports the total queued so
                // far.
                count++;

                // Flushes on an exact match: with the default of 100 and 250 associations, batches
                // go at 100 and 200 and the last 50 at the leftover step. A frequency of zero or
                // less never matches, so everything is saved there.
                if (metaAssociations.Count == _context.BatchSaveFrequencyForAssociations)
                {
                    ProcessAssociations(metaAssociations);
                    _context.ProgressManager.OnEvent($"Imported associations: {count}", ImportSteps.StartImportAssociations);
                    // clear the list of associations
                    metaAssociations.Clear();
                }
            }

            // Save all associations that are left over
            if (metaAssociations.Count > 0)
            {
                ProcessAssociations(metaAssociations);
                _context.ProgressManager.OnEvent($"Imported associations: {count}", ImportSteps.StartImportAssociations);
            }

            _context.ProgressManager.OnEvent("Finished importing associations", ImportSteps.EndImportAssociations);
        }

        /// <summary>
        /// Gets the existing associations as a dto to remove duplicates when overwrite flag is off.
        /// </summary>
        /// <param name="ids">The ids of entries from which we wish to fetch existing associations.</param>
        /// <returns>
        /// CatalogAssociationDto or null.
        /// </returns>
        protected virtual CatalogAssociationDto GetExistingDto(IEnumerable<int> ids) => CatalogAssociationManager.GetCatalogAssociationDtoByEntryIdsNonCached(ids);

        /// <summary>
        /// Processes the associations.
        /// </summary>
        /// <param name="metaAssociations">The meta associations.</param>
        private void ProcessAssociations(IList<MetaCatalogAssociation> metaAssociations)
        {
            CatalogAssociationDto dto = new CatalogAssociationDto();
            // Fetches stored rows only for the entries in this batch; the result may be null, and
            // the Add methods then treat every row as new.
            CatalogAssociationDto existingDto = GetExistingDto(metaAssociations.Select(x => x.CatalogEntryId));

            foreach (MetaCatalogAssociation association in metaAssociations)
            {
                var newAssociation = dto.CatalogAssociation.NewCatalogAssociationRow();
                newAssociation.AssociationName = association.AssociationName;
                newAssociation.AssociationDescription = association.Description;
                newAssociation.SortOrder = association.SortOrder;
                newAssociation.CatalogEntryId = association.CatalogEntryId;
                // Must run before the children are built, because for a stored match it rewrites
                // this row's CatalogAssociationId to the stored id, which the child rows copy
                // below.
                AddCatalogAssociationRow(newAssociation, dto, existingDto);

                foreach (MetaCatalogEntryAssociation entryAssociation in association.CatalogEntryAssociations)
                {
                    var newEntryAssociation = dto.CatalogEntryAssociation.NewCatalogEntryAssociationRow();
                    // Links the child to the stored association when one matched, so children join
                    // it rather than a duplicate.
                    newEntryAssociation.CatalogAssociationId = newAssociation.CatalogAssociationId;
                    newEntryAssociation.AssociationTypeId = entryAssociation.AssociationTypeId;
                    newEntryAssociation.SortOrder = entryAssociation.SortOrder;
                    newEntryAssociation.CatalogEntryId = entryAssociation.CatalogEntryId;
                    AddCatalogEntryAssociationRow(newEntryAssociation, dto, existingDto);
                }
            }

            // One save per batch, holding new rows plus any stored rows imported by the Add
            // methods.
            Save(dto);
        }

        private void Save(CatalogAssociationDto workingDto)
        {
            _catalogSystem.SaveCatalogAssociation(workingDto);
        }

        /// <summary>
        /// Matches a stored association by entry id and name; the name uses string.Equals, so
        /// 'Accessories' and 'accessories' count as different. A stored match replaces the new row:
        /// the new row is never added to dto and only lends its values and takes the stored id.
        /// </summary>
        private void AddCatalogAssociationRow(CatalogAssociationDto.CatalogAssociationRow row, CatalogAssociationDto dto, CatalogAssociationDto existingDto)
        {
            if (existingDto == null)
            {
                dto.CatalogAssociation.Rows.Add(row);
                return;
            }

            var catalogEntryId = row.CatalogEntryId;
            var associationName = row.AssociationName;
            var existingAssociation = existingDto.CatalogAssociation
                .Where(x => x.CatalogEntryId == catalogEntryId)
                .FirstOrDefault(x => x.AssociationName.Equals(associationName));

            if (existingAssociation == null)
            {
                dto.CatalogAssociation.Rows.Add(row);
                return;
            }

            if (_context.Overwrite)
            {
                // The name already matches, so only entry id, description and sort order are
                // copied onto the stored row.
                existingAssociation.CopyFrom(CatalogAssociationDto.CatalogAssociationRow.Properties.CatalogEntryId, row);
                existingAssociation.CopyFrom(CatalogAssociationDto.CatalogAssociationRow.Properties.AssociationDescription, row);
                existingAssociation.CopyFrom(CatalogAssociationDto.CatalogAssociationRow.Properties.SortOrder, row);
            }

            // Instead of copying it, we just mark existing row as copied import to dto, and mark new row as changed so it will be saved later
            dto.CatalogAssociation.ImportRow(existingAssociation);
            // Hands the stored id back to ProcessAssociations for the child rows.
            row.CatalogAssociationId = existingAssociation.CatalogAssociationId;
        }

        /// <summary>
        /// Matches a stored child by associated entry id and association id; the type is not part
        /// of the key, so a child with a new Type matches and has its type replaced only when
        /// Overwrite is on.
        /// </summary>
        private void AddCatalogEntryAssociationRow(CatalogAssociationDto.CatalogEntryAssociationRow row, CatalogAssociationDto dto, CatalogAssociationDto existingDto)
        {
            if (existingDto == null)
            {
                dto.CatalogEntryAssociation.Rows.Add(row);
                return;
            }

            var catalogEntryId = row.CatalogEntryId;
            var catalogAssociationId = row.CatalogAssociationId;
            var existingAssociation = existingDto.CatalogEntryAssociation
                .Where(x => x.CatalogEntryId == catalogEntryId)
                .FirstOrDefault(a => a.CatalogAssociationId == catalogAssociationId);

            if (existingAssociation == null)
            {
                dto.CatalogEntryAssociation.Rows.Add(row);
                return;
            }

            if (_context.Overwrite)
            {
                existingAssociation.CopyFrom(CatalogAssociationDto.CatalogEntryAssociationRow.Properties.AssociationTypeId, row);
                existingAssociation.CopyFrom(CatalogAssociationDto.CatalogEntryAssociationRow.Properties.SortOrder, row);
            }

            // Unlike AddCatalogAssociationRow, nothing is handed back, because no rows hang below
            // this one.
            dto.CatalogEntryAssociation.ImportRow(existingAssociation);
        }
    }
}
