/*
 * Imports catalog entry relations from streamed "EntryRelation" elements and saves them in
 * batches. Read keeps two DTOs. The preexisting one is only a lookup of known relations, including
 * those added earlier in this run, and is handed back through ref. The working one collects the
 * rows to save and is cleared after each batch.
 */
using System;
using System.Linq;
using EPiServer.DataAccess;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Extensions;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class EntryRelationsReader
    {
        private readonly ICatalogSystem _catalogSystem;
        private readonly IdentityResolver _identityResolver;
        private readonly CatalogImportContext _context;

        public EntryRelationsReader(CatalogImportContext context, ICatalogSystem catalogSystem, IdentityResolver identityResolver)
        {
            _catalogSystem = catalogSystem;
            _identityResolver = identityResolver;
            _context = context;
        }

        /// <summary>
        /// Because the parameter is ref, the caller gets back the loaded DTO together with every
        /// relation this call recorded in it.
        /// </summary>
        public void Read(ref CatalogRelationDto preexistingDto)
        {
            if (preexistingDto == null)
            {
                preexistingDto = _catalogSystem.GetCatalogRelationDto(_context.CatalogId, 0, 0, string.Empty, new CatalogRelationResponseGroup());
            }
            
            var workingDto = new CatalogRelationDto();
            // Only added or overwritten relations are counted. The count drives both batch saving
            // and the progress messages.
            var relationsProcessed = 0;
            foreach (var xEntryRelation in _context.StreamPartialElements("EntryRelation"))
            {
                var workingRow = workingDto.CatalogEntryRelation.NewCatalogEntryRelationRow();
                workingRow.ChildEntryId = _identityResolver.GetEntryIdByCode(xEntryRelation.Get("ChildEntryCode"));
                workingRow.ParentEntryId = _identityResolver.GetEntryIdByCode(xEntryRelation.Get("ParentEntryCode"));
                // A code that resolves to -1 counts as unresolved, so the element is skipped
                // without touching either DTO or the counter.
                if (workingRow.ParentEntryId != -1 && workingRow.ChildEntryId != -1)
                {
                    workingRow.RelationTypeId = xEntryRelation.GetStringOrEmpty("RelationType");
                    workingRow.GroupName = xEntryRelation.Get("GroupName");
                    workingRow.Quantity = xEntryRelation.GetDecimalOrDefault("Quantity");
                    workingRow.SortOrder = xEntryRelation.GetIntOrDefault("SortOrder");
                    var existingRow = preexistingDto.CatalogEntryRelation.FindByParentEntryIdChildEntryIdRelationTypeId(workingRow.ParentEntryId, workingRow.ChildEntryId, workingRow.RelationTypeId);
                    if (existingRow == null)
                    {
                        // The key lookup missed, but this scan compares relation type
                        // case-insensitively. An element that differs from a stored row only in
                        // letter case is dropped, neither added nor overwritten.
                        if (preexistingDto.CatalogEntryRelation.FirstOrDefault(r => r.ParentEntryId == workingRow.ParentEntryId && r.ChildEntryId == workingRow.ChildEntryId && string.Equals(r.RelationTypeId, workingRow.RelationTypeId, StringComparison.OrdinalIgnoreCase)) != null)
                        {
                            continue;
                        }

                        workingDto.CatalogEntryRelation.Rows.Add(workingRow);
                        // A copy is added to the lookup DTO and accepted, so it counts as existing
                        // rather than pending. A later element with the same key then reaches the
                        // overwrite branch or is skipped.
                        var importRow = preexistingDto.CatalogEntryRelation.NewCatalogEntryRelationRow();
                        importRow.CopyFrom(CatalogRelationDto.CatalogEntryRelationRow.Properties.ChildEntryId, workingRow);
                        importRow.CopyFrom(CatalogRelationDto.CatalogEntryRelationRow.Properties.ParentEntryId, workingRow);
                        importRow.CopyFrom(CatalogRelationDto.CatalogEntryRelationRow.Properties.GroupName, workingRow);
                        importRow.CopyFrom(CatalogRelationDto.CatalogEntryRelationRow.Properties.Quantity, workingRow);
                        importRow.CopyFrom(CatalogRelationDto.CatalogEntryRelationRow.Properties.SortOrder, workingRow);
                        importRow.CopyFrom(CatalogRelationDto.CatalogEntryRelationRow.Properties.RelationTypeId, workingRow);
                        preexistingDto.CatalogEntryRelation.Rows.Add(importRow);
                        importRow.AcceptChanges();
                        relationsProcessed++;
                    }
                    else if (_context.Overwrite)
                    {
                        // ImportRow keeps the existing row's state, so after the edits below the
                        // row saves as an update, not an insert. It is appended, hence the Count -
                        // 1 index.
                        workingDto.CatalogEntryRelation.ImportRow(existingRow);
                        var overwritingRow = workingDto.CatalogEntryRelation[workingDto.CatalogEntryRelation.Count - 1];
                        // Parent, child and relation type form the lookup key and stay unchanged;
                        // only these three fields are overwritten.
                        overwritingRow.CopyFrom(CatalogRelationDto.CatalogEntryRelationRow.Properties.GroupName, workingRow);
                        overwritingRow.CopyFrom(CatalogRelationDto.CatalogEntryRelationRow.Properties.Quantity, workingRow);
                        overwritingRow.CopyFrom(CatalogRelationDto.CatalogEntryRelationRow.Properties.SortOrder, workingRow);
                        relationsProcessed++;
                    }

                    // With a frequency of 50, for example, a save, clear and progress report
                    // follow the 50th, 100th and later counted relations.
                    if (relationsProcessed % _context.BatchSaveFrequencyForEntryRelations == 0)
                    {
                        Save(workingDto);
                        workingDto.Clear();
                        _context.ProgressManager.OnEvent($"Imported entry relations: {relationsProcessed}", ImportSteps.StartImportEntryRelations);
                    }
                }
            }

            // Flushes the last partial batch.
            Save(workingDto);
            _context.ProgressManager.OnEvent($"Imported entry relations: {relationsProcessed}", ImportSteps.StartImportEntryRelations);
            _context.ProgressManager.OnEvent($"Finished importing entry relations", ImportSteps.EndImportEntryRelations);
        }

        private void Save(CatalogRelationDto workingDto)
        {
            // An empty batch makes no call to the catalog system.
            if (workingDto.HasChanges())
            {
                _catalogSystem.SaveCatalogRelationDto(workingDto);
            }
        }
    }
}
