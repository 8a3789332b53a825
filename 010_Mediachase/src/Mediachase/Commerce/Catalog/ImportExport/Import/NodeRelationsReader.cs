/*
 * Streams NodeRelation elements from the import, resolves their child and parent node codes to ids
 * through the node cache, and saves node-to-node relations in batches. Read first loads all
 * existing relations for the catalog into _preexistingDto. For each element it then adds a new row
 * when no matching relation exists. Under overwrite it instead copies the existing row into the
 * working set and updates only its sort order. Save writes a DTO only when it holds changes. It
 * runs each time the count reaches a multiple of the batch frequency, and once more at the end.
 */
using System.Xml.Linq;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Extensions;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class NodeRelationsReader
    {
        private readonly ICatalogSystem _catalogSystem;
        private readonly CatalogImportContext _context;
        private CatalogRelationDto _preexistingDto;

        public NodeRelationsReader(CatalogImportContext context, ICatalogSystem catalogSystem)
        {
            _catalogSystem = catalogSystem;
            _context = context;
        }

        public void Read(ImportCatalogNodeCache relationCache)
        {
            //Load any pre-existing relations, to determine what we must overwrite
            _preexistingDto = _catalogSystem.GetCatalogRelationDto(_context.CatalogId, 0, 0, string.Empty, new CatalogRelationResponseGroup());

            CatalogRelationDto workingDto = new CatalogRelationDto();
            int count = 0;
            foreach (XElement node in _context.StreamPartialElements("NodeRelation"))
            {
                CatalogRelationDto.CatalogNodeRelationRow xmlRow = workingDto.CatalogNodeRelation.NewCatalogNodeRelationRow();

                //need to store the name/code in the element and resolve it to Id here
                xmlRow.CatalogId = _context.CatalogId;
                xmlRow.SortOrder = node.GetIntOrDefault("SortOrder");
                xmlRow.ChildNodeId = relationCache.GetNodeId(node.Get("ChildNodeCode"))
                    ?? -1;
                xmlRow.ParentNodeId = relationCache.GetNodeId(node.Get("ParentNodeCode"))
                    ?? -1;

                // A code that does not resolve becomes -1, so an element whose child or parent is
                // unknown is dropped here.
                if (xmlRow.ChildNodeId != -1 && xmlRow.ParentNodeId != -1)
                {
                    CatalogRelationDto.CatalogNodeRelationRow preexistingRow = _preexistingDto.CatalogNodeRelation.FindByChildNodeIdParentNodeIdCatalogId(xmlRow.ChildNodeId, xmlRow.ParentNodeId, xmlRow.CatalogId);

                    if (preexistingRow == null)
                    {
                        workingDto.CatalogNodeRelation.Rows.Add(xmlRow);
                        count++;
                    }
                    else if (_context.Overwrite)
                    {
                        // ImportRow copies the stored row along with its row state, so the save
                        // updates it rather than inserting a duplicate. The copy is the last row
                        // in the table.
                        workingDto.CatalogNodeRelation.ImportRow(preexistingRow);
                        workingDto.CatalogNodeRelation[workingDto.CatalogNodeRelation.Count - 1].CopyFrom(CatalogRelationDto.CatalogNodeRelationRow.Properties.SortOrder, xmlRow);
                        count++;
                    }

                    // The count grows only when a row was added. A skipped element leaves it
                    // unchanged, so this check can pass again at the same count, or at 0 before
                    // anything was added. Save then finds no changes and only the progress event
                    // repeats.
                    if (count % _context.BatchSaveFrequencyForNodeRelations == 0)
                    {
                        Save(workingDto);
                        // Clearing keeps rows already saved from being sent again with the next
                        // batch.
                        workingDto.Clear();
                        _context.ProgressManager.OnEvent($"Imported node relations: {count}", ImportSteps.StartImportNodeRelations);
                    }
                }
            }

            // Flushes the last partial batch.
            Save(workingDto);
            _context.ProgressManager.OnEvent($"Imported node relations: {count}", ImportSteps.StartImportNodeRelations);
            _context.ProgressManager.OnEvent("Finished importing node relations", ImportSteps.EndImportNodeRelations);
        }

        private void Save(CatalogRelationDto workingDto)
        {
            if (workingDto.HasChanges())
            {
                _catalogSystem.SaveCatalogRelationDto(workingDto);
            }
        }
    }
}
