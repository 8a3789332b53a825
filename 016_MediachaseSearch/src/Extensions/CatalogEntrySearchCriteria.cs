using System;
using System.Collections.Specialized;

namespace Mediachase.Search.Extensions
{
    /// <summary>
    /// Criteria for searching catalog entries: catalogs, nodes, outlines, meta classes, entry
    /// types, availability dates and a keyword phrase.
    /// </summary>
    public class CatalogEntrySearchCriteria : AbstractSearchCriteria
    {
        /// <summary>
        /// The order results come in when the caller sets none: the best match first.
        /// </summary>
        public static SearchSort DefaultSortOrder
        {
            get { return new SearchSort("score", true); }
        }

        public CatalogEntrySearchCriteria()
        {
            CatalogNames = new StringCollection();
            CatalogNodes = new StringCollection();
            Outlines = new StringCollection();
            SearchIndex = new StringCollection();
            ClassTypes = new StringCollection();
            StartDate = DateTime.UtcNow;
            EndDate = DateTime.UtcNow;
            FuzzyMinSimilarity = 0.7f;
        }

        public override string Scope
        {
            get { return "catalogentry"; }
        }

        public override string KeyField
        {
            get { return BaseCatalogIndexBuilder.FieldConstants.Id; }
        }

        public override string CacheKey
        {
            get
            {
                return string.Join("|", base.CacheKey, Join(CatalogNames), Join(CatalogNodes), Join(Outlines), Join(SearchIndex), Join(ClassTypes),
                    SearchPhrase, IsFuzzySearch, IncludePreorderEntry);
            }
        }

        public StringCollection CatalogNames { get; private set; }

        public StringCollection CatalogNodes { get; private set; }

        /// <summary>
        /// Gets the outlines ("Catalog/node/child") entries must lie under; a trailing "*" takes
        /// the nodes below too.
        /// </summary>
        public StringCollection Outlines { get; private set; }

        /// <summary>
        /// Gets the meta classes entries must have.
        /// </summary>
        public StringCollection SearchIndex { get; private set; }

        public StringCollection ClassTypes { get; private set; }

        public string SearchPhrase { get; set; }

        public bool IsFuzzySearch { get; set; }

        public float FuzzyMinSimilarity { get; set; }

        /// <summary>
        /// Gets or sets whether entries that are not yet available but can be preordered are found.
        /// </summary>
        public bool IncludePreorderEntry { get; set; }

        /// <summary>
        /// Gets or sets the time entries must have started by (UTC).
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Gets or sets the time entries must not have ended by (UTC).
        /// </summary>
        public DateTime EndDate { get; set; }

        private static string Join(StringCollection values)
        {
            var array = new string[values.Count];
            values.CopyTo(array, 0);
            return string.Join(",", array);
        }
    }
}
