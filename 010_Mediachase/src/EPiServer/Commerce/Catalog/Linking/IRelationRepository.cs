using System.Collections.Generic;
using EPiServer.Core;

namespace EPiServer.Commerce.Catalog.Linking
{
    /// <summary>
    /// Reads the relations between catalog entries.
    /// </summary>
    public interface IRelationRepository
    {
        /// <summary>
        /// Gets the links of the entries (products, packages, bundles) that hold the given entry, in sort order.
        /// </summary>
        /// <param name="childLink">The link of the held entry.</param>
        IEnumerable<ContentReference> GetParents(ContentReference childLink);
    }
}
