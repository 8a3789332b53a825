using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Mediachase.Commerce.Catalog.Search
{
    /// <summary>
    /// What a catalog search looks for. Empty collections do not narrow the search.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CatalogSearchParameters
    {
        /// <summary>
        /// Gets the codes of the catalog nodes to search in.
        /// </summary>
        [DataMember]
        public StringCollection CatalogNodes { get; private set; } = new StringCollection();
    }
}
