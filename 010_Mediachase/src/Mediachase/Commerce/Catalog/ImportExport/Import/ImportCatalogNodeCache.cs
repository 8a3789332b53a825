/*
 * Maps catalog node codes to ids for one import run and holds child-to-parent node links whose
 * parent may not have been seen yet. AddNodeParentRelation files a pending link under both the
 * child code and the parent code. When AddNode later registers that parent, every link waiting on
 * it moves into the resolved map. GetNodeParentId checks resolved links first and otherwise looks
 * up the pending parent code through GetNodeId. GetNodeId falls back to the node resolver and
 * caches each hit through AddNode.
 */
using System;
using System.Collections.Generic;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class ImportCatalogNodeCache
    {
        private readonly NodeIdentityResolver _nodeIdentityResolver;

        /// <summary>
        /// Code-to-id map, compared case-insensitively, filled both by the import and by resolver
        /// lookups in GetNodeId.
        /// </summary>
        private readonly IDictionary<string, int> _knownCatalogNodes;

        /// <summary>
        /// Pending links grouped by parent code; a group is removed as soon as AddNode registers
        /// that parent.
        /// </summary>
        private readonly IDictionary<string, List<UnresolvedNodeParentRelation>> _unresolvedNodeParentRelationsByParent;

        /// <summary>
        /// One pending link per child, keyed with the default case-sensitive comparer; a second
        /// AddNodeParentRelation for the same child makes Dictionary.Add throw.
        /// </summary>
        private readonly IDictionary<string, UnresolvedNodeParentRelation> _unresolvedNodeParentRelationsByChild;

        /// <summary>
        /// Child code to parent id for links whose parent was registered after the link was
        /// recorded.
        /// </summary>
        private readonly IDictionary<string, int> _resolvedNodeParentRelations;

        public Dictionary<int, bool> EntriesForPrimaryNodeValidation { get; }

        private class UnresolvedNodeParentRelation
        {
            public string ChildCatalogNodeCode { get; }
            public string ParentCatalogNodeCode { get; }

            public UnresolvedNodeParentRelation(string childCatalogNodeCode, string parentCatalogNodeCode)
            {
                ChildCatalogNodeCode = childCatalogNodeCode;
                ParentCatalogNodeCode = parentCatalogNodeCode;
            }
        }

        public ImportCatalogNodeCache(NodeIdentityResolver nodeIdentityResolver)
        {
            _nodeIdentityResolver = nodeIdentityResolver;
            _knownCatalogNodes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            _unresolvedNodeParentRelationsByParent = new Dictionary<string, List<UnresolvedNodeParentRelation>>(StringComparer.OrdinalIgnoreCase);
            _unresolvedNodeParentRelationsByChild = new Dictionary<string, UnresolvedNodeParentRelation>();
            _resolvedNodeParentRelations = new Dictionary<string, int>();
            EntriesForPrimaryNodeValidation = new Dictionary<int, bool>();
        }

        public virtual void AddNode(int catalogNodeId, string catalogNodeCode)
        {
            _knownCatalogNodes[catalogNodeCode] = catalogNodeId;

            if (_unresolvedNodeParentRelationsByParent.TryGetValue(catalogNodeCode, out var unresolvedRelations))
            {
                // Direct parents resolved as currently added catalogNode
                foreach (var relation in unresolvedRelations)
                {
                    // The child's entry in the by-child map stays in place; GetNodeParentId
                    // consults this resolved map before it.
                    _resolvedNodeParentRelations.Add(relation.ChildCatalogNodeCode, catalogNodeId);
                }

                _unresolvedNodeParentRelationsByParent.Remove(catalogNodeCode);
            }
        }

        public virtual void AddNodeParentRelation(string childCatalogNodeCode, string parentCatalogNodeCode)
        {
            var relation = new UnresolvedNodeParentRelation(childCatalogNodeCode, parentCatalogNodeCode);
            _unresolvedNodeParentRelationsByChild.Add(childCatalogNodeCode, relation);

            if (!_unresolvedNodeParentRelationsByParent.TryGetValue(parentCatalogNodeCode, out var children))
            {
                children = new List<UnresolvedNodeParentRelation>();
                _unresolvedNodeParentRelationsByParent.Add(parentCatalogNodeCode, children);
            }

            children.Add(relation);
        }

        /// <summary>
        /// Example: AddNodeParentRelation("shirts", "apparel"), then AddNode(7, "apparel") puts
        /// shirts→7 in the resolved map, so this returns 7. Before that AddNode, it tries
        /// GetNodeId("apparel"). It returns null when no link was recorded for the child or the
        /// parent cannot be found.
        /// </summary>
        public virtual int? GetNodeParentId(string childCatalogNodeCode)
        {
            if (_resolvedNodeParentRelations.TryGetValue(childCatalogNodeCode, out var parentCatalogNodeId))
            {
                return parentCatalogNodeId;
            }

            // Try to resolve it from the cache
            if (_unresolvedNodeParentRelationsByChild.TryGetValue(childCatalogNodeCode, out var unresolvedRelation))
            {
                return GetNodeId(unresolvedRelation.ParentCatalogNodeCode);
            }

            return null;
        }

        public virtual int? GetNodeId(string catalogNodeCode)
        {
            if (_knownCatalogNodes.TryGetValue(catalogNodeCode, out var catalogNodeId))
            {
                return catalogNodeId;
            }

            // A resolver hit goes through AddNode rather than straight into the map, so any
            // pending children of this node are resolved too.
            if (_nodeIdentityResolver.TryResolve(catalogNodeCode, out catalogNodeId))
            {
                AddNode(catalogNodeId, catalogNodeCode);
                return catalogNodeId;
            }

            return null;
        }
    }
}
