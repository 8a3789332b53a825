using System.Collections.Generic;
using EPiServer.Core;
using Mediachase.Commerce;

namespace EPiServer.Business.Commerce.ContentProviders
{
    /// <summary>
    /// Loads the commerce content of the catalog tree: catalogs under the commerce root, nodes under catalogs and
    /// nodes, and entries under nodes.
    /// </summary>
    public interface ICommerceContentLoader
    {
        /// <summary>
        /// Gets the catalogs (under the commerce root) or the catalog nodes (under a catalog or a node) of a parent.
        /// </summary>
        IEnumerable<T> GetCatalogNodes<T>(ContentReference parentLink, IMarket market) where T : CommerceContent, new();

        /// <summary>
        /// Gets the entries from <paramref name="start"/> to <paramref name="end"/> (inclusive; from the first or to
        /// the last when not given) directly under a catalog node, with the number of all of them.
        /// </summary>
        IEnumerable<T> GetCatalogEntries<T>(ContentReference parentLink, int? start, int? end, IMarket market, out int totalCount) where T : CommerceContent, new();

        /// <summary>
        /// Gets an entry; null when there is none.
        /// </summary>
        T GetContent<T>(ContentReference contentLink, IMarket market) where T : CommerceContent, new();
    }
}
