/*
 * Imports catalog nodes from a streamed XML document. Each Node element becomes a row through
 * ReadRow and is either added as new or merged into the stored node with the same code or guid.
 * Its SEO rows and metadata are gathered into one shared working DTO, which SaveNodes persists in
 * batches. Saving a batch also resolves parent ids through the relation cache. Nodes whose parent
 * cannot be resolved yet are retried once after every batch, by EnsureParentNodeId. Nodes whose
 * stored URI segment differs from the imported one are collected in NodesWithChangedUriSegment.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Internal;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Extensions;
using Mediachase.MetaDataPlus;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class NodesReader
    {
        private readonly ICatalogSystem _catalogSystem;
        private readonly IdentityResolver _identityResolver;
        private readonly ContentGuidToContentIdMap _contentGuidToContentIdMap;
        private readonly CatalogImportContext _context;
        private readonly MetaDataReader _metaDataReader;
        private readonly NodeSeosReader _nodeSeosReader;
        /// <summary>
        /// Ids of saved nodes whose ParentNodeId came out as 0. The set grows across all batches
        /// and is only consumed by EnsureParentNodeId at the end of Read.
        /// </summary>
        private readonly HashSet<int> _nodesWithUnresolvedParents;
        /// <summary>
        /// Collects across batches a copy of each node whose SEO row's UriSegment changed during a
        /// save. Each copied SEO row holds the segment from before that save.
        /// </summary>
        internal CatalogNodeDto NodesWithChangedUriSegment;

        public NodesReader(CatalogImportContext context, ICatalogSystem catalogSystem, IdentityResolver identityResolver, ContentGuidToContentIdMap contentGuidToContentIdMap, MetaDataReader metaDataReader, NodeSeosReader nodeSeosReader)
        {
            _catalogSystem = catalogSystem;
            _identityResolver = identityResolver;
            _contentGuidToContentIdMap = contentGuidToContentIdMap;
            _context = context;
            _metaDataReader = metaDataReader;
            _nodeSeosReader = nodeSeosReader;
            _nodesWithUnresolvedParents = new HashSet<int>();
            NodesWithChangedUriSegment = new CatalogNodeDto();
        }

        public void Read(ImportCatalogNodeCache relationCache)
        {
            _context.ProgressManager.OnEvent("Start importing catalog nodes", ImportSteps.StartImportNodes);

            var workingDto = new CatalogNodeDto();
            // Metadata objects gathered per key since the last batch save. SaveNodes accepts them
            // and then empties the dictionary.
            var metaObjectsDictionary = new Dictionary<string, IList<MetaObject>>();

            var nodesProcessed = 0;

            foreach (var xNode in _context.StreamElements("Node"))
            {
                // The row is created detached; it only joins workingDto in
                // AddNewOrUpdateExistingRow.
                var nodeRow = ReadRow(xNode, workingDto);

                if (nodeRow.MetaClassId == -1)
                {
                    _context.ProgressManager.OnWarning($"Node '{nodeRow.Name}' has no metaclass.", ImportSteps.StartImportNodes);
                    continue;
                }

                if (string.IsNullOrEmpty(nodeRow.Code))
                {
                    _context.ProgressManager.OnWarning($"Node '{nodeRow.Name}' has empty code.", ImportSteps.StartImportNodes);
                    continue;
                }

                // Only an explicit Guid element may replace the stored node's guid. Without it,
                // ReadRow generates a random guid that must not overwrite the existing one.
                var nodeUpdateGuid = xNode.Get("Guid") != null;

                // if node already exists then update row
                nodeRow = AddNewOrUpdateExistingRow(nodeRow, nodeUpdateGuid, workingDto);
                // When overwrite is off and the node already exists, the row is returned without
                // being added, so it is still detached and the element is skipped.
                if (nodeRow.RowState == DataRowState.Detached)
                    continue;

                if (xNode.Element("ParentNode") != null)
                {
                    relationCache.AddNodeParentRelation(nodeRow.Code,
                        xNode.Get("ParentNode"));
                }

                // Looks up the stored node by code only, so its existing SEO rows can be passed to
                // the SEO reader alongside the working rows.
                var catalogNodeDto = GetCatalogNodeDto(nodeRow.Code);

                _nodeSeosReader.Read(
                    xNode.Element("SeoInfo"),
                    workingDto.CatalogItemSeo,
                    catalogNodeDto?.CatalogItemSeo,
                    nodeRow.CatalogNodeId, nodeRow.Code);

                // Persists the pending node and SEO rows before the metadata reader receives
                // nodeRow.
                Save(workingDto);

                foreach (var keyValuePair in _metaDataReader.ReadNodeMetaData(xNode.Element("MetaData"), nodeRow, _context))
                {
                    if (!metaObjectsDictionary.ContainsKey(keyValuePair.Key))
                        metaObjectsDictionary[keyValuePair.Key] = new List<MetaObject>();

                    metaObjectsDictionary[keyValuePair.Key].Add(keyValuePair.Value);
                }

                // Counts only nodes that passed the checks above.
                nodesProcessed++;

                // With a frequency of 100, batches are saved after the 100th, 200th and so on
                // accepted node. The remainder is saved after the loop.
                if (nodesProcessed % _context.BatchSaveFrequencyForNodes != 0)
                    continue;

                SaveNodes(relationCache, workingDto, metaObjectsDictionary);

                _context.ProgressManager.OnEvent($"Imported catalog nodes: {nodesProcessed}", ImportSteps.StartImportNodes);
            }

            SaveNodes(relationCache, workingDto, metaObjectsDictionary);
            // Runs after the final flush, so parents imported in any later batch are already in
            // the cache.
            EnsureParentNodeId(relationCache, _context.CatalogId);
            _context.ProgressManager.OnEvent("Finished importing catalog nodes", ImportSteps.EndImportNodes);
        }

        /// <summary>
        /// Persists one batch inside one transaction scope and records SEO segments that the save
        /// changed. The first save is needed so that nodes from this batch can be registered in the
        /// cache and used as parents by their siblings. The second save stores the resolved parent
        /// ids.
        /// </summary>
        protected virtual void SaveNodes(ImportCatalogNodeCache relationCache, CatalogNodeDto workingDto, Dictionary<string, IList<MetaObject>> metaObjects)
        {
            // Snapshot of each SEO row's segment before saving, keyed case-insensitively by node
            // code and language. Two rows that share a code and language, ignoring case, make
            // ToDictionary throw.
            var currentSeo = workingDto.CatalogItemSeo.ToDictionary(x => new SeoItemId(x.CatalogNodeRow.Code, x.LanguageCode), x => x.UriSegment);

            using (var scope = new Mediachase.Data.Provider.TransactionScope())
            {
                Save(workingDto);

                foreach (var row in workingDto.CatalogNode)
                    relationCache.AddNode(row.CatalogNodeId, row.Code);

                // update parent node ids
                SetCatalogNodeParents(workingDto, relationCache);

                // remember the nodes whose parent could not be resolved
                StoreNodesWithUnresolvedParent(workingDto);

                Save(workingDto);
                _metaDataReader.AcceptChanges(metaObjects);
                // Clearing after AcceptChanges keeps each batch from saving rows of the previous
                // batch again; the working DTO is cleared once its URI segments are recorded.
                metaObjects.Clear();

                // Completion is reached only when both saves and AcceptChanges have succeeded.
                scope.Complete();
            }

            foreach (CatalogNodeDto.CatalogItemSeoRow row in workingDto.CatalogItemSeo)
            {
                var item = new SeoItemId(row.CatalogNodeRow.Code, row.LanguageCode);
                // A key that was absent before the save compares against an empty string.
                var current = currentSeo.ContainsKey(item) ? currentSeo[item] : string.Empty;

                if (row.UriSegment == current)
                    continue;

                // A node is copied only once, even when several of its language rows changed.
                if (NodesWithChangedUriSegment.CatalogNode.FindByCatalogNodeId(row.CatalogNodeId) == null)
                    NodesWithChangedUriSegment.CatalogNode.ImportRow(row.CatalogNodeRow);

                NodesWithChangedUriSegment.CatalogItemSeo.ImportRow(row);
                // The row just imported is the last one. Its segment is set back to the pre-save
                // value.
                NodesWithChangedUriSegment.CatalogItemSeo[NodesWithChangedUriSegment.CatalogItemSeo.Count - 1].UriSegment = current;
            }

            workingDto.Clear();
        }

        /// <summary>
        /// Builds a detached row from one Node element. Missing elements fall back to defaults: an
        /// empty code, the template "default" and a new random guid.
        /// </summary>
        public virtual CatalogNodeDto.CatalogNodeRow ReadRow(XElement xNode, CatalogNodeDto dto)
        {
            var node = dto.CatalogNode.NewCatalogNodeRow();

            node.CatalogId = _context.CatalogId;
            node.ContentGuid = xNode.Get("Guid") != null ? xNode.GetAs<Guid>("Guid") : Guid.NewGuid();
            // Placeholder only; SetCatalogNodeParents assigns the real parent id when the batch is
            // saved.
            node.ParentNodeId = -1;
            node.Name = xNode.Get("Name");
            node.StartDate = xNode.GetDateTimeUtcOrDefault("StartDate");
            node.EndDate = xNode.GetDateTimeUtcOrDefault("EndDate");
            node.IsActive = xNode.GetBoolOrDefault("IsActive");
            node.SortOrder = xNode.GetIntOrDefault("SortOrder");
            node.TemplateName = xNode.Get("DisplayTemplate") ?? "default";
            node.Code = xNode.GetStringOrEmpty("Code");
            // Read treats a result of -1 as a node without a metaclass and skips it.
            node.MetaClassId = _metaDataReader.LoadMetaClassIdByName(xNode.Element("MetaData").Element("MetaClass").Get("Name"));

            return node;
        }

        /// <summary>
        /// Resolves the stored node first by code, then by content guid when the code is unknown
        /// (-1). An id of zero or less from either lookup yields null.
        /// </summary>
        protected virtual CatalogNodeDto GetCatalogNodeDto(string catalogNodeCode, Guid? contentGuid = null)
        {
            var nodeId = _identityResolver.GetNodeIdByCode(catalogNodeCode);
            if (nodeId == -1)
            {
                nodeId = _contentGuidToContentIdMap.GetContentIdByContentGuid(contentGuid);
            }
            if (nodeId <= 0)
            {
                return null;
            }

            return _catalogSystem.GetCatalogNodeDto(nodeId, new CatalogNodeResponseGroup(CatalogNodeResponseGroup.ResponseGroup.CatalogNodeInfo));
        }
                     
        /// <summary>
        /// Returns the row that Read should keep working with. That is the new row when no node is
        /// stored. It is a copy of the stored row with the imported values when overwriting. It is
        /// the unattached input row when overwriting is off.
        /// </summary>
        private CatalogNodeDto.CatalogNodeRow AddNewOrUpdateExistingRow(CatalogNodeDto.CatalogNodeRow row, bool updateGuid, CatalogNodeDto workingDto)
        {
            var existNodeDto = GetCatalogNodeDto(row.Code, row.ContentGuid);
            if (existNodeDto == null)
            {
                // new node
                workingDto.CatalogNode.Rows.Add(row);
            }
            else if (!_context.Overwrite)
            {
                _context.ProgressManager.OnWarning($"Node with code '{row.Code}' already exists; skipping since overwrite is false.", ImportSteps.StartImportNodes);
                return row;
            }
            else
            {
                // The stored node is matched by code or by guid, so its code may differ from the
                // imported one; the code is overwritten below.
                var existNodeRow = existNodeDto.CatalogNode[0];

                if (existNodeRow != null)
                {
                    if (existNodeRow.Code != row.Code)
                    {
                        _context.ProgressManager.OnWarning($"Overwriting Node with code '{existNodeRow.Code}' to '{row.Code}.", ImportSteps.StartImportNodes);
                    }

                    // ParentNodeId is not copied, so the stored parent stays until
                    // SetCatalogNodeParents sets it during the batch save.
                    existNodeRow.CopyFrom(CatalogNodeDto.CatalogNodeRow.Properties.CatalogId, row);
                    existNodeRow.CopyFrom(CatalogNodeDto.CatalogNodeRow.Properties.Code, row);
                    existNodeRow.CopyFrom(CatalogNodeDto.CatalogNodeRow.Properties.IsActive, row);
                    existNodeRow.CopyFrom(CatalogNodeDto.CatalogNodeRow.Properties.Name, row);
                    existNodeRow.CopyFrom(CatalogNodeDto.CatalogNodeRow.Properties.StartDate, row);
                    existNodeRow.CopyFrom(CatalogNodeDto.CatalogNodeRow.Properties.EndDate, row);
                    existNodeRow.CopyFrom(CatalogNodeDto.CatalogNodeRow.Properties.SortOrder, row);
                    existNodeRow.CopyFrom(CatalogNodeDto.CatalogNodeRow.Properties.TemplateName, row);

                    if (updateGuid)
                        existNodeRow.CopyFrom(CatalogNodeDto.CatalogNodeRow.Properties.ContentGuid, row);

                    existNodeRow.CopyFrom(CatalogNodeDto.CatalogNodeRow.Properties.MetaClassId, row);

                    // ImportRow copies the stored row together with its row state into the working
                    // DTO. The copy, not existNodeRow, is what gets saved.
                    workingDto.CatalogNode.ImportRow(existNodeRow);

                    row = workingDto.CatalogNode[workingDto.CatalogNode.Count - 1];
                }
                else
                {
                    workingDto.CatalogNode.Rows.Add(row);
                }
            }

            return row;
        }

        /// <summary>
        /// Registers every saved node under its code, then sets each row's parent from the cache. A
        /// code without a resolvable parent gets 0.
        /// </summary>
        private void SetCatalogNodeParents(CatalogNodeDto dto, ImportCatalogNodeCache relationCache)
        {
            foreach (var row in dto.CatalogNode)
            {
                if (row.CatalogNodeId > 0)
                    relationCache.AddNode(row.CatalogNodeId, row.Code);

                var parentNodeId = relationCache.GetNodeParentId(row.Code) ?? 0;

                row.Set(x => x.ParentNodeId, parentNodeId);
            }
        }

        /// <summary>
        /// Example: a child saved in batch 1 whose parent arrives in batch 2 gets ParentNodeId 0
        /// here and is retried by EnsureParentNodeId.
        /// </summary>
        private void StoreNodesWithUnresolvedParent(CatalogNodeDto nodeDto)
        {
            foreach (CatalogNodeDto.CatalogNodeRow row in nodeDto.CatalogNode)
            {
                if (row.ParentNodeId == 0)
                    _nodesWithUnresolvedParents.Add(row.CatalogNodeId);
            }
        }

        /// <summary>
        /// Reloads the stored rows for every collected id and resolves their parents again, now
        /// that all nodes are in the cache.
        /// </summary>
        private void EnsureParentNodeId(ImportCatalogNodeCache relationCache, int catalogId)
        {
            if (!_nodesWithUnresolvedParents.Any())
                return;

            var workingNodes = _catalogSystem.GetCatalogNodesDto(_nodesWithUnresolvedParents.ToArray(), new CatalogNodeResponseGroup(CatalogNodeResponseGroup.ResponseGroup.CatalogNodeInfo));
            // update parent node ids
            SetCatalogNodeParents(workingNodes, relationCache);
            Save(workingNodes);
        }

        /// <summary>
        /// Skips the catalog system call when the DTO has nothing pending.
        /// </summary>
        protected void Save(CatalogNodeDto workingDto)
        {
            if (workingDto.HasChanges())
            {
                _catalogSystem.SaveCatalogNode(workingDto);
            }
        }
    }
}
