using System;
using System.Collections.Generic;
using Mediachase.Commerce.Catalog;

namespace Mediachase.Commerce.Pricing
{
    /// <summary>
    /// Reads and writes the optimized prices of catalog entries.
    /// </summary>
    public interface IPriceService
    {
        /// <summary>
        /// Gets whether the service refuses writes.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Gets the price for all customers at quantity zero in the given market and currency.
        /// </summary>
        IPriceValue GetDefaultPrice(MarketId market, DateTime validOn, CatalogKey catalogKey, Currency currency);

        /// <summary>
        /// Gets the prices of an entry valid on a date that pass the filter.
        /// </summary>
        IEnumerable<IPriceValue> GetPrices(MarketId market, DateTime validOn, CatalogKey catalogKey, PriceFilter filter);

        /// <summary>
        /// Gets the prices of entries valid on a date that pass the filter.
        /// </summary>
        IEnumerable<IPriceValue> GetPrices(MarketId market, DateTime validOn, IEnumerable<CatalogKey> catalogKeys, PriceFilter filter);

        /// <summary>
        /// Gets the prices of entries valid on a date for the given quantities that pass the filter.
        /// </summary>
        IEnumerable<IPriceValue> GetPrices(MarketId market, DateTime validOn, IEnumerable<CatalogKeyAndQuantity> catalogKeysAndQuantities, PriceFilter filter);

        /// <summary>
        /// Gets all prices of an entry.
        /// </summary>
        IEnumerable<IPriceValue> GetCatalogEntryPrices(CatalogKey catalogKey);

        /// <summary>
        /// Gets all prices of entries.
        /// </summary>
        IEnumerable<IPriceValue> GetCatalogEntryPrices(IEnumerable<CatalogKey> catalogKeys);

        /// <summary>
        /// Replaces all prices of an entry.
        /// </summary>
        void SetCatalogEntryPrices(CatalogKey catalogKey, IEnumerable<IPriceValue> priceValues);

        /// <summary>
        /// Replaces all prices of entries.
        /// </summary>
        void SetCatalogEntryPrices(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IPriceValue> priceValues);

        /// <summary>
        /// Takes over the changes made through the price detail service.
        /// </summary>
        void ReplicatePriceDetailChanges(IEnumerable<CatalogKey> catalogKeys, IEnumerable<IPriceValue> priceValues);
    }
}
