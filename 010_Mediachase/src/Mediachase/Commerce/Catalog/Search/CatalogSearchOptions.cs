using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Mediachase.Commerce.Shared;

namespace Mediachase.Commerce.Catalog.Search
{
    /// <summary>
    /// Search options for Catalog searches
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    [DataContract]
    public class CatalogSearchOptions : SearchOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchOptions"/> class.
        /// </summary>
        public CatalogSearchOptions()
        {
            // Both constructors set this same namespace value.
            Namespace = "Mediachase.Commerce.Catalog";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchOptions"/> class.
        /// </summary>
        /// <param name="searchOptions">The search options.</param>
        public CatalogSearchOptions(CatalogSearchOptions searchOptions)
            : base(searchOptions)
        {
            // Replaces any namespace copied by the base constructor, so a copy always carries the
            // catalog namespace.
            Namespace = "Mediachase.Commerce.Catalog";
        }
    }
}
