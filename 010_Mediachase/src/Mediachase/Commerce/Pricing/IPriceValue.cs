using System;
using Mediachase.Commerce.Catalog;

namespace Mediachase.Commerce.Pricing
{
    /// <summary>
    /// A price of a catalog entry in a market, for a customer group, valid from a date and from a quantity.
    /// </summary>
    public interface IPriceValue
    {
        /// <summary>
        /// Gets the catalog entry the price is for.
        /// </summary>
        CatalogKey CatalogKey { get; }

        /// <summary>
        /// Gets the market the price is for.
        /// </summary>
        MarketId MarketId { get; }

        /// <summary>
        /// Gets the customers the price is for.
        /// </summary>
        CustomerPricing CustomerPricing { get; }

        /// <summary>
        /// Gets the first date the price is valid on.
        /// </summary>
        DateTime ValidFrom { get; }

        /// <summary>
        /// Gets the date the price ends, or null when it never ends.
        /// </summary>
        DateTime? ValidUntil { get; }

        /// <summary>
        /// Gets the least quantity the price holds for.
        /// </summary>
        decimal MinQuantity { get; }

        /// <summary>
        /// Gets the price of one unit.
        /// </summary>
        Money UnitPrice { get; }
    }
}
