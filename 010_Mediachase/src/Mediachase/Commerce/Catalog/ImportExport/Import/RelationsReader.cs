/*
 * Walks the relations section of the import stream from the reader's current depth and hands each
 * relation element to its reader. Node-entry and entry relations share one relation DTO, passed by
 * reference so both can add to it. After node-entry relations, entries' parent node ids are
 * updated from the relation cache.
 */
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Internal;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class RelationsReader
    {
        private readonly ICatalogSystem _catalogSystem;
        private readonly IdentityResolver _identityResolver;
        private readonly CatalogImportContext _context;

        public RelationsReader(CatalogImportContext context, ICatalogSystem catalogSystem, IdentityResolver identityResolver)
        {
            _catalogSystem = catalogSystem;
            _identityResolver = identityResolver;
            _context = context;
        }

        public void Read(ImportCatalogNodeCache relationCache)
        {
            _context.ProgressManager.OnEvent("Start importing relations", ImportSteps.StartImportNodeEntryRelations);

            // The depth of the enclosing element marks where the relations section ends.
            var startDepth = _context.CurrentNodeDepth;
            var needsToAdvance = true;
            CatalogRelationDto catalogRelationDto = null;

            // Called once before the loop. The sub-readers advance the stream themselves, so only
            // unrecognised elements are stepped over here.
            _context.ReadNextNode();
            while (needsToAdvance)
            {
                switch (_context.CurrentNodeLocalName)
                {
                    case "NodeRelation":
                        var nodeRelationsReader = new NodeRelationsReader(_context, _catalogSystem);
                        nodeRelationsReader.Read(relationCache);
                        break;

                    case "NodeEntryRelation":
                        var nodeEntryRelationsReader = new NodeEntryRelationsReader(_context, _catalogSystem, _identityResolver);
                        nodeEntryRelationsReader.Read(relationCache, ref catalogRelationDto);
                        nodeEntryRelationsReader.UpdateEntryParentNodeIdFromRelations(_context.CatalogId, relationCache);
                        break;

                    case "EntryRelation":
                        var entryRelationsReader = new EntryRelationsReader(_context, _catalogSystem, _identityResolver);
                        entryRelationsReader.Read(ref catalogRelationDto);
                        break;

                    default:

                        // Reaching the start depth again means the section has closed. A false
                        // return from ReadNextNode means the stream has ended.
                        if (_context.CurrentNodeDepth <= startDepth)
                            needsToAdvance = false;
                        else
                            needsToAdvance = _context.ReadNextNode();
                        break;
                }
            }

            _context.ProgressManager.OnEvent("Finished importing relations", ImportSteps.EndImportNodeEntryRelations);
        }
    }
}
