using System;

namespace Mediachase.Commerce.Catalog.Managers
{
    /// <summary>
    /// Tells which parts of catalog entries to load.
    /// </summary>
    [Serializable]
    public class CatalogEntryResponseGroup
    {
        /// <summary>
        /// The parts that can be loaded.
        /// </summary>
        [Flags]
        public enum ResponseGroup
        {
            /// <summary>The entry row itself.</summary>
            CatalogEntryInfo = 1,

            /// <summary>The entry with its meta data.</summary>
            CatalogEntry = 2,

            /// <summary>The variation data.</summary>
            Variations = 4,

            /// <summary>The inventory.</summary>
            Inventory = 8,

            /// <summary>The assets.</summary>
            Assets = 16,

            /// <summary>The associations and their entries.</summary>
            Associations = 32,

            /// <summary>The association rows of the entry.</summary>
            CatalogEntryAssociations = 64,

            /// <summary>The child entries.</summary>
            Children = 128,

            /// <summary>The node relations.</summary>
            Nodes = 256,

            /// <summary>The SEO rows.</summary>
            ItemSeo = 512,

            /// <summary>Associations loaded recursively.</summary>
            Catalog = 1024,

            /// <summary>The entries that hold coupons.</summary>
            Coupons = 2048,

            /// <summary>The meta data properties.</summary>
            ExtendedProperties = 4096,

            /// <summary>Every part.</summary>
            CatalogEntryFull = CatalogEntryInfo | CatalogEntry | Variations | Inventory | Assets | Associations | CatalogEntryAssociations | Children | Nodes | ItemSeo | Catalog | Coupons | ExtendedProperties
        }

        /// <summary>
        /// Gets or sets the parts to load.
        /// </summary>
        public ResponseGroup ResponseGroups { get; set; }

        /// <summary>
        /// Initializes a new instance that loads every part.
        /// </summary>
        public CatalogEntryResponseGroup()
            : this(ResponseGroup.CatalogEntryFull)
        {
        }

        /// <summary>
        /// Initializes a new instance that loads the given parts.
        /// </summary>
        /// <param name="responseGroup">The parts to load.</param>
        public CatalogEntryResponseGroup(ResponseGroup responseGroup)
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
