using System;

namespace Mediachase.Commerce.Catalog.Managers
{
    /// <summary>
    /// Tells which relations to load.
    /// </summary>
    [Serializable]
    public class CatalogRelationResponseGroup
    {
        /// <summary>
        /// The parts that can be loaded.
        /// </summary>
        [Flags]
        public enum ResponseGroup
        {
            /// <summary>The relations between nodes.</summary>
            NodeRelation = 1,

            /// <summary>The relations between entries.</summary>
            CatalogEntry = 2,

            /// <summary>The relations between nodes and entries.</summary>
            NodeEntry = 4,

            /// <summary>The relations between nodes and entries, as <see cref="NodeEntry"/>.</summary>
            NodeEntryRelation = NodeEntry,

            /// <summary>Every part.</summary>
            Full = NodeRelation | CatalogEntry | NodeEntry
        }

        /// <summary>
        /// Gets or sets the parts to load.
        /// </summary>
        public ResponseGroup ResponseGroups { get; set; }

        /// <summary>
        /// Initializes a new instance that loads every part.
        /// </summary>
        public CatalogRelationResponseGroup()
            : this(ResponseGroup.Full)
        {
        }

        /// <summary>
        /// Initializes a new instance that loads the given parts.
        /// </summary>
        /// <param name="responseGroup">The parts to load.</param>
        public CatalogRelationResponseGroup(ResponseGroup responseGroup)
        {
            ResponseGroups = responseGroup;
        }

        /// <summary>
        /// Gets whether all of the given parts are to be loaded.
        /// </summary>
        /// <param name="responseGroup">The parts to check.</param>
        public bool ContainsGroup(ResponseGroup responseGroup)
        {
            return (ResponseGroups & responseGroup) == responseGroup;
        }

        /// <summary>
        /// Gets a text that tells apart the loaded parts, for cache keys.
        /// </summary>
        public string CacheKey
        {
            get { return ((int)ResponseGroups).ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }
    }
}
