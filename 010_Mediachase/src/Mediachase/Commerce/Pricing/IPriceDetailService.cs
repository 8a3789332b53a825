using System.Collections.Generic;
using EPiServer.Core;
using Mediachase.Commerce.Catalog;

namespace Mediachase.Commerce.Pricing
{
    /// <summary>
    /// Reads and writes the stored price values, each with its own id.
    /// </summary>
    public interface IPriceDetailService
    {
        /// <summary>
        /// Gets whether the service refuses writes.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Gets the price value with the given id, or null.
        /// </summary>
        IPriceDetailValue Get(long priceValueId);

        /// <summary>
        /// Lists the price values of a catalog item.
        /// </summary>
        IList<IPriceDetailValue> List(ContentReference catalogContentReference);

        /// <summary>
        /// Lists a page of the price values of a catalog item in a market that pass the filter.
        /// </summary>
        IList<IPriceDetailValue> List(ContentReference catalogContentReference, MarketId marketId, PriceFilter priceFilter, int offset, int count, out int totalCount);

        /// <summary>
        /// Lists a page of the price values of a catalog item.
        /// </summary>
        IList<IPriceDetailValue> List(ContentReference catalogContentReference, int offset, int count, out int totalCount);

        /// <summary>
        /// Saves price values and returns them as stored.
        /// </summary>
        IList<IPriceDetailValue> Save(IEnumerable<IPriceDetailValue> priceValues);

        /// <summary>
        /// Deletes the price values with the given ids.
        /// </summary>
        void Delete(IEnumerable<long> priceValueIds);

        /// <summary>
        /// Takes over the changes made through the price service.
        /// </summary>
        void ReplicatePriceServiceChanges(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IPriceValue> priceValues);
    }
}
