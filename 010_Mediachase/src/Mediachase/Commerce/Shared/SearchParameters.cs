using System.Runtime.Serialization;

namespace Mediachase.Commerce.Shared
{
    /// <summary>
    /// The conditions of a search: SQL filters on the system columns and on the meta fields, and the order of the results.
    /// </summary>
    [DataContract]
    public class SearchParameters
    {
        /// <summary>
        /// Gets or sets the filter on the system columns, or null.
        /// </summary>
        [DataMember]
        public string SqlWhereClause { get; set; }

        /// <summary>
        /// Gets or sets the filter on the meta fields, or null.
        /// </summary>
        [DataMember]
        public string SqlMetaWhereClause { get; set; }

        /// <summary>
        /// Gets or sets the order of the results, or null.
        /// </summary>
        [DataMember]
        public string OrderByClause { get; set; }

        /// <summary>
        /// Gets the key the results of the search are cached under.
        /// </summary>
        public virtual string CacheKey
        {
            get { return "w" + SqlWhereClause + "m" + SqlMetaWhereClause + "o" + OrderByClause; }
        }
    }
}
