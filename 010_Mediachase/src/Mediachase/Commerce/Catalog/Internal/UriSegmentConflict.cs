using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Catalog.Internal
{
    /// <summary>
    /// Represents a single conflict.
    /// </summary>
    public class UriSegmentConflict
    {
        /// <summary>
        /// Creates an object which represents a single conflict.
        /// </summary>
        public UriSegmentConflict(string uriSegment, string languageCode, int parentNodeId, int catalogId, IEnumerable<int> entryIds, IEnumerable<int> nodeIds)
        {
            UriSegment = uriSegment;
            LanguageCode = languageCode;
            ParentNodeId = parentNodeId;
            CatalogId = catalogId;
            // Null id lists are replaced with empty sequences so consumers can enumerate without
            // null checks.
            EntryIds = entryIds ?? Enumerable.Empty<int>();
            NodeIds = nodeIds ?? Enumerable.Empty<int>();
	        }

        /// <summary>
        /// The conflicting segment
        /// </summary>
        public string UriSegment { get; }

        /// <summary>
        /// The language in which this conflict appeared
        /// </summary>
        public string LanguageCode { get; }

        /// <summary>
        /// The id of a given node. Can be 0 if the parent is a catalog.
        /// </summary>
        public int ParentNodeId { get; }

        /// <summary>
        /// The id of the catalog within which these nodes or entries exist.
        /// </summary>
        public int CatalogId { get; }

        /// <summary>
        /// The ids of the entries in conflict.
        /// </summary>
        public IEnumerable<int> EntryIds { get; }

        /// <summary>
        /// The ids of the nodes in conflict.
        /// </summary>
        public IEnumerable<int> NodeIds { get; }
    }

}
