/*
 * Resolves catalog node codes to IDs during an import, including parent links whose parent code
 * has not been seen yet. AddNodeParentRelation records the link directly when the parent code is
 * known. Otherwise it parks the link under both the parent code and the child ID. A later AddNode
 * for that code moves the parked children into the resolved map. GetNodeParentId checks resolved
 * links first, then resolves a parked parent code through GetNodeId, which falls back to
 * NodeIdentityResolver and registers whatever it finds.
 */
using System;
using System.Collections.Generic;

namespace Mediachase.Commerce.Catalog.ImportExport
{
	internal class ImportCatalogNodeCache
	{
		private readonly NodeIdentityResolver _nodeIdentityResolver;
		private Dictionary<string, int> _knownCatalogNodes;
		private Dictionary<string, List<UnresolvedNodeParentRelation>> _unresolvedNodeParentRelationsByParent;
		private Dictionary<int, UnresolvedNodeParentRelation> _unresolvedNodeParentRelationsByChild;
		private Dictionary<int, int> _resolvedNodeParentRelations;

		public ImportCatalogNodeCache(NodeIdentityResolver nodeIdentityResolver)
		{
			_nodeIdentityResolver = nodeIdentityResolver;
			// Codes are compared ignoring case, so "Shoes" and "shoes" count as the same node both
			// here and in the parked-by-parent map.
			_knownCatalogNodes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
			_unresolvedNodeParentRelationsByParent = new Dictionary<string, List<UnresolvedNodeParentRelation>>(StringComparer.OrdinalIgnoreCase);
			_unresolvedNodeParentRelationsByChild = new Dictionary<int, UnresolvedNodeParentRelation>();
			_resolvedNodeParentRelations = new Dictionary<int, int>();
		}

		public void AddNode(int catalogNodeId, string catalogNodeCode)
		{
			// The indexer overwrites any earlier ID stored for the same code.
			_knownCatalogNodes[catalogNodeCode] = catalogNodeId;

			List<UnresolvedNodeParentRelation> unresolvedChildren;

			if(_unresolvedNodeParentRelationsByParent.TryGetValue(catalogNodeCode, out unresolvedChildren))
			{
				foreach(var unresolvedChild in unresolvedChildren)
				{
					// Dictionary.Add throws if this child already has a resolved parent.
					_resolvedNodeParentRelations.Add(unresolvedChild.ChildCatalogNodeId, catalogNodeId);
				}

				// The child's entry in the by-child map is kept, but GetNodeParentId checks
				// resolved links first, so that entry is not reached for this child.
				_unresolvedNodeParentRelationsByParent.Remove(catalogNodeCode);
			}
		}

		public void AddNodeParentRelation(int childCatalogNodeId, string parentCatalogNodeCode)
		{
			int parentCatalogNodeId;

			if(_knownCatalogNodes.TryGetValue(parentCatalogNodeCode, out parentCatalogNodeId))
			{
				_resolvedNodeParentRelations.Add(childCatalogNodeId, parentCatalogNodeId);
			}
			else
			{
				var unresolvedNodeParentRelation = new UnresolvedNodeParentRelation(childCatalogNodeId, parentCatalogNodeCode);
				// Add throws if the same child is parked a second time.
				_unresolvedNodeParentRelationsByChild.Add(childCatalogNodeId, unresolvedNodeParentRelation);

				List<UnresolvedNodeParentRelation> unresolvedChildren;

				if(!_unresolvedNodeParentRelationsByParent.TryGetValue(parentCatalogNodeCode, out unresolvedChildren))
				{
					unresolvedChildren = new List<UnresolvedNodeParentRelation>();
					_unresolvedNodeParentRelationsByParent.Add(parentCatalogNodeCode, unresolvedChildren);
				}

				unresolvedChildren.Add(unresolvedNodeParentRelation);
			}
		}

		public int? GetNodeParentId(int childCatalogNodeId)
		{
			int parentNodeId;

			if(_resolvedNodeParentRelations.TryGetValue(childCatalogNodeId, out parentNodeId))
			{
				return parentNodeId;
			}

			UnresolvedNodeParentRelation unresolvedNodeParentRelation;

			if(_unresolvedNodeParentRelationsByChild.TryGetValue(childCatalogNodeId, out unresolvedNodeParentRelation))
			{
				// GetNodeId may resolve the parent through NodeIdentityResolver and call AddNode,
				// which also moves every child parked under that code into the resolved map.
				return GetNodeId(unresolvedNodeParentRelation.ParentCatalogNodeCode);
			}

			return null;
		}

		public int? GetNodeId(string catalogNodeCode)
		{
			int catalogNodeId;

			if(_knownCatalogNodes.TryGetValue(catalogNodeCode, out catalogNodeId))
			{
				return catalogNodeId;
			}

			// Covers codes of nodes that were not added during this import; a successful lookup is
			// cached through AddNode.
			if(_nodeIdentityResolver.TryResolve(catalogNodeCode, out catalogNodeId))
			{
				AddNode(catalogNodeId, catalogNodeCode);
				return catalogNodeId;
			}

			// Null means the code is neither known locally nor resolvable.
			return null;
		}

		private class UnresolvedNodeParentRelation
		{
			public int ChildCatalogNodeId { get; set; }
			public string ParentCatalogNodeCode { get; set; }

			public UnresolvedNodeParentRelation(int childCatalogNodeId, string parentCatalogNodeCode)
			{
				ChildCatalogNodeId = childCatalogNodeId;
				ParentCatalogNodeCode = parentCatalogNodeCode;
			}
		}
	}
}
