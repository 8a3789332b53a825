using System;

namespace Mediachase.Commerce.Catalog.Managers
{
    /// <summary>
    /// Tells which parts of catalogs to load.
    /// </summary>
    [Serializable]
    public class CatalogResponseGroup
    {
        /// <summary>
        /// The parts that can be loaded.
        /// </summary>
        [Flags]
        public enum ResponseGroup
        {
            /// <summary>The catalog row with its languages.</summary>
            CatalogInfo = 1,

            /// <summary>The catalog languages.</summary>
            CatalogLanguages = 2,

            /// <summary>Every part.</summary>
            CatalogFull = CatalogInfo | CatalogLanguages
        }

        /// <summary>
        /// Gets or sets the parts to load.
        /// </summary>
        public ResponseGroup ResponseGroups { get; set; }

        /// <summary>
        /// Initializes a new instance that loads every part.
        /// </summary>
        public CatalogResponseGroup()
            : this(ResponseGroup.CatalogFull)
        {
        }

        /// <summary>
        /// Initializes a new instance that loads the given parts.
        /// </summary>
        /// <param name="responseGroup">The parts to load.</param>
        public CatalogResponseGroup(ResponseGroup responseGroup)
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
