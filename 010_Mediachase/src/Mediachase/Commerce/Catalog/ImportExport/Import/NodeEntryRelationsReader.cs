using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Extensions;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class NodeEntryRelationsReader
    {
        private readonly ICatalogSystem _catalogSystem;
        private readonly IdentityResolver _identityResolver;
        private readonly CatalogImportContext _context;

        public NodeEntryRelationsReader(CatalogImportContext context, ICatalogSystem catalogSystem, IdentityResolver identityResolver)
        {
            _catalogSystem = catalogSystem;
            _identityResolver = identityResolver;
            _context = context;
        }

        /// <summary>
        /// Streams NodeEntryRelation elements and adds new links. Existing links are updated only
        /// when Overwrite is set. Each entry keeps a single primary. The caller may pass a loaded
        /// dto, and on return it holds the last reload.
        /// </summary>
        public void Read(ImportCatalogNodeCache relationCache, ref CatalogRelationDto preexistingDto)
        {
            int count = 0;

            CatalogRelationDto workingDto = new CatalogRelationDto();

            //Keep a dto to reconcile primary flags on individual NodeEntryRelation rows
            CatalogRelationDto primaryReconciliationDto = new CatalogRelationDto();


            if (preexistingDto == null)
            {
                //we need to load any existing relations to determine what should change
                preexistingDto = _catalogSystem.GetCatalogRelationDto(_context.CatalogId, 0, 0, string.Empty, new CatalogRelationResponseGroup());
            }

            //There should never be more than one primary per entry, but it does happen, this will ensure we get the last one saved (most recent)
            Dictionary<int, CatalogRelationDto.NodeEntryRelationRow> primaryNodeEntryLookup = preexistingDto.NodeEntryRelation.Where(x => x.IsPrimary).GroupBy(x => x.CatalogEntryId).ToDictionary(g => g.Key, g => g.Last());


            foreach (XElement xNodeEntryRelation in _context.StreamPartialElements("NodeEntryRelation"))
            {
                CatalogRelationDto.NodeEntryRelationRow row = workingDto.NodeEntryRelation.NewNodeEntryRelationRow();

                //need to store the name/code in the element and resolve it to Id here
                row.CatalogId = _context.CatalogId;
                row.CatalogEntryId = _identityResolver.GetEntryIdByCode(xNodeEntryRelation.Get("EntryCode"));
                // An entry code or node code that cannot be resolved becomes -1, and the whole
                // element is skipped below.
                row.CatalogNodeId = relationCache.GetNodeId(xNodeEntryRelation.Get("NodeCode"))
                    ?? -1;
                row.SortOrder = xNodeEntryRelation.GetIntOrDefault("SortOrder");
                row.IsPrimary = xNodeEntryRelation.GetBoolOrDefault("IsPrimary");

                bool isPrimaryElementExists;
                if (row.CatalogEntryId != -1 && row.CatalogNodeId != -1)
                {
                    // An entry is marked for primary validation only the first time it is seen.
                    // Later rows may clear the flag, but they never set it back to true.
                    if (!relationCache.EntriesForPrimaryNodeValidation.ContainsKey(row.CatalogEntryId))
                    {
                        relationCache.EntriesForPrimaryNodeValidation[row.CatalogEntryId] = true;
                    }

                    //Check if this entry already "has" a primary in this import
                    CatalogRelationDto.NodeEntryRelationRow lastPrimary = workingDto.NodeEntryRelation
                        .SingleOrDefault(x => x.CatalogEntryId == row.CatalogEntryId && x.IsPrimary);
                    // The presence of the element is tested, not its value. An explicit
                    // IsPrimary="false" still counts as deciding the primary and removes the entry
                    // from later validation.
                    isPrimaryElementExists = xNodeEntryRelation.Get("IsPrimary") != null;
                    if (isPrimaryElementExists || lastPrimary != null)
                    {
                        //Entries with a primary explicitly imported, or already marked primary in this import, need no later primary validation
                        relationCache.EntriesForPrimaryNodeValidation[row.CatalogEntryId] = false;
                    }

                    CatalogRelationDto.NodeEntryRelationRow preexistingNodeEntryRelation =
                        preexistingDto.NodeEntryRelation.FindByCatalogIdCatalogNodeIdCatalogEntryId(row.CatalogId, row.CatalogNodeId, row.CatalogEntryId);
                    if (row.IsPrimary)
                    {
                        if (preexistingNodeEntryRelation == null || _context.Overwrite)//row is new OR row already exists and we are overwriting
                        {
                            if (lastPrimary != null)
                            {
                                lastPrimary.Set(CatalogRelationDto.NodeEntryRelationRow.Properties.IsPrimary, false);
                            }
                            else
                            {
                                // No primary for this entry has been seen yet in this batch, so
                                // any stored primary on a different node is demoted. That row is
                                // copied into the reconciliation dto because it does not belong to
                                // workingDto.
                                if (primaryNodeEntryLookup.TryGetValue(row.CatalogEntryId, out 
lastPrimary) &&
                                    lastPrimary.IsPrimary && lastPrimary != preexistingNodeEntryRelation)
                                {
                                    //set last primary to non-primary
                                    lastPrimary.Set(CatalogRelationDto.NodeEntryRelationRow.Properties.IsPrimary, false);
                                    primaryReconciliationDto.NodeEntryRelation.ImportRow(lastPrimary);
                                }
                            }
                        }
                    }

                    if (preexistingNodeEntryRelation == null)
                    {
                        //Only add completely new rows here, other rows are handled by overwrite save routine
                        workingDto.NodeEntryRelation.Rows.Add(row);

                        //Add a pre-existing node entry relation copy, to allow us to determine updates
                        CatalogRelationDto.NodeEntryRelationRow preexistingRow = preexistingDto.NodeEntryRelation.NewNodeEntryRelationRow();
                        preexistingRow.CopyFrom(CatalogRelationDto.NodeEntryRelationRow.Properties.CatalogId, row);
                        preexistingRow.CopyFrom(CatalogRelationDto.NodeEntryRelationRow.Properties.CatalogNodeId, row);
                        preexistingRow.CopyFrom(CatalogRelationDto.NodeEntryRelationRow.Properties.CatalogEntryId, row);
                        preexistingRow.CopyFrom(CatalogRelationDto.NodeEntryRelationRow.Properties.SortOrder, row);
                        // IsPrimary is copied only when it was given explicitly, so the copy
                        // otherwise keeps the table's default.
                        if (isPrimaryElementExists)
                        {
                            preexistingRow.CopyFrom(CatalogRelationDto.NodeEntryRelationRow.Properties.IsPrimary, row);
                        }

                        preexistingDto.NodeEntryRelation.ImportRow(preexistingRow);
                        if (row.IsPrimary)
                        {
                            primaryNodeEntryLookup[row.CatalogEntryId] = row;
                        }

                        count++;

                    }
                    else if (_context.Overwrite)
                    {
                        // The stored row is imported first and then modified, so the DataSet sees
                        // an update of an existing record, not an insert. Only SortOrder and an
                        // explicit IsPrimary are taken from the file.
                        workingDto.NodeEntryRelation.ImportRow(preexistingNodeEntryRelation);
                        CatalogRelationDto.NodeEntryRelationRow updatedRow = workingDto.NodeEntryRelation[workingDto.NodeEntryRelation.Count - 1];
                        updatedRow.CopyFrom(CatalogRelationDto.NodeEntryRelationRow.Properties.SortOrder, row);
                        if (isPrimaryElementExists)
                        {
                            updatedRow.CopyFrom(CatalogRelationDto.NodeEntryRelationRow.Properties.IsPrimary, row);
                        }

                        if (updatedRow.IsPrimary)
                        {
                            primaryNodeEntryLookup[updatedRow.CatalogEntryId] = updatedRow;
                        }

                        count++;
                    }

                    // Batch saves fire whenever count is a multiple of the frequency, including
                    // when count is still 0. Rows that are skipped because they already exist
                    // without overwrite leave count unchanged, so the same multiple can trigger
                    // several saves. Save is a no-op when nothing changed.
                    if (count % _context.BatchSaveFrequencyForNodeEntryRelations == 0)
                    {
                        // Demotions are saved before the new primaries, so the store never holds
                        // two primaries for one entry.
                        Save(primaryReconciliationDto);
                        Save(workingDto);


                        workingDto.Clear();
                        //Load a fresh copy of the existing DTO, so that we reflect the changes we just imported.
                        preexistingDto = _catalogSystem.GetCatalogRelationDto(_context.CatalogId, 0, 0, string.Empty, new CatalogRelationResponseGroup());
                        primaryNodeEntryLookup = preexistingDto.NodeEntryRelation.Where(x => x.IsPrimary).GroupBy(x => x.CatalogEntryId).ToDictionary(g => g.Key, g => g.Last());

                        _context.ProgressManager.OnEvent($"Imported node entry relations: {count}", ImportSteps.StartImportNodeEntryRelations);
                    }
                }
            }

            //Primary reconciliation must be saved before the new primaries, so that save doesn't fail on a duplicate primary.
            Save(primaryReconciliationDto);
            Save(workingDto);

            _context.ProgressManager.OnEvent($"Imported node entry relations: {count}", ImportSteps.StartImportNodeEntryRelations);
            _context.ProgressManager.OnEvent("Finished importing node entry relations", ImportSteps.EndImportNodeEntryRelations);
        }

        private void Save(CatalogRelationDto workingDto)
        {
            if (workingDto.HasChanges())
            {
                _catalogSystem.SaveCatalogRelationDto(workingDto);
            }
        }

        /// <summary>
        /// This method will set the first node by sort order as primary for all imported entries which do not appear to have a primary node.
        /// </summary>
        public void UpdateEntryParentNodeIdFromRelations(int catalogId, ImportCatalogNodeCache relationCache)
        {
            HashSet<int> candidates = new HashSet<int>(
                relationCache.EntriesForPrimaryNodeValidation.Where(x => x.Value).Select(x => x.Key)
            );

            if (!candidates.Any())
            {
                //Nothing to do
                return;
            }

            CatalogRelationDto existingRelations = _catalogSystem.GetCatalogRelationDto(catalogId, 0, 0, string.Empty, new CatalogRelationResponseGroup(CatalogRelationResponseGroup.ResponseGroup.NodeEntry));
            // For each candidate entry with no primary at all, this picks the relation with the
            // lowest SortOrder. When SortOrder ties, the first row in load order is used.
            List<CatalogRelationDto.NodeEntryRelationRow> rowsToSetAsPrimary = existingRelations.NodeEntryRelation
                .Where(r => candidates.Contains(r.CatalogEntryId))
                .GroupBy(r => r.CatalogEntryId)
                .Where(g => !g.Any(r => r.IsPrimary))
                .Select(g => g.OrderBy(r => r.SortOrder).First()).ToList();

            int count = 0;
            int batchSize = 500;
            // The loop advances by counting every row, including ones that are skipped. For
            // example, 1200 rows give batches of 500, 500 and 200.
            while (count < rowsToSetAsPrimary.Count)
            {
                //Batch of 500 rows
                CatalogRelationDto primaryRelationsFix = new CatalogRelationDto();

                foreach (CatalogRelationDto.NodeEntryRelationRow row in rowsToSetAsPrimary.Skip(count).Take(batchSize))
                {
                    count++;

                    //Only set a primary if the entry still has none
                    if (_catalogSystem.GetCatalogRelationDto(0, 0, row.CatalogEntryId, string.Empty, new CatalogRelationResponseGroup())
                        .NodeEntryRelation
                        .FirstOrDefault(r => r.IsPrimary) == null
                    )
                    {
                        primaryRelationsFix.NodeEntryRelation.ImportRow(row);
                        primaryRelationsFix.NodeEntryRelation[primaryRelationsFix.NodeEntryRelation.Count - 1].Set(CatalogRelationDto.NodeEntryRelationRow.Properties.IsPrimary, true);
                    }
                }

                // The save runs even if the batch imported no rows.
                _catalogSystem.SaveCatalogRelationDto(primaryRelationsFix);
                _context.ProgressManager.OnEvent($"Set primary node entry relations: {count}", ImportSteps.StartImportNodeEntryRelations);
            }
        }
    }
}
