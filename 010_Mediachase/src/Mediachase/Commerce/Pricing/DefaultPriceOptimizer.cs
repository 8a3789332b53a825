using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;

namespace Mediachase.Commerce.Pricing
{
    /// <summary>
    /// Prices are grouped by catalog entry, market, currency and customer pricing, then sliced into
    /// date ranges and quantity ranges; each slice gets the cheapest price that applies to it, and
    /// neighbouring slices with the same amount are merged.
    /// </summary>
    [ServiceConfiguration(typeof(IPriceOptimizer), Lifecycle = ServiceInstanceScope.Transient)]
    public class DefaultPriceOptimizer : IPriceOptimizer
    {
        /// <summary>
        /// Output is lazy, so nothing runs until the caller enumerates it. An empty input yields
        /// nothing.
        /// </summary>
        public IEnumerable<IOptimizedPriceValue> OptimizePrices(IEnumerable<IPriceValue> prices)
        {
            // Prices must be optimized per catalog, market, currency and customer pricing
            foreach (var optimizationGroup in 
                    prices.GroupBy(p => p, GroupingComparer.Instance)
                    .Select(g => g.OrderBy(p => p.UnitPrice.Amount).ToList()))
            {
                // Each group is sorted by ascending amount, so the first matching price found for
                // a slice is the lowest one.
                var optimizedGroup = OptimizePriceGroup(optimizationGroup);

                // When optimizing only the prices on a specific date is returned so a slice
                // over a week will contain N times the number of prices prices added. We need to
                // check that there are no duplicates in the slice that should be removed and
                // ValidUntil for the OptmizedPrice should be updated to the next availible date 

                // Remove dublicate optimized prices
                foreach (var dubplicateRemovalGroup in
                     optimizedGroup.GroupBy(p => new { p.MinQuantity, p.MaxQuantity, p.UnitPrice.Amount})
                         .Select(g => g.OrderBy(p => p.ValidFrom).ToList()))
                {
                    // Within a run of equal quantity range and amount, sorted by ValidFrom, a run is
                    // only extended when its ValidUntil equals the next ValidFrom exactly. An
                    // open-ended ValidUntil (null) never joins with a later price.
                    OptimizedPriceValue current = null;
                    foreach (var optimizedPrice in dubplicateRemovalGroup)
                    {
                        if (current == null)
                        {
                            current = optimizedPrice;
                        }
                        else
                        {
                            // Stitch together consecutive optimized pricess
                            if (current.ValidUntil.HasValue && current.ValidUntil.GetValueOrDefault() == optimizedPrice.ValidFrom)
                            {
                                // Use the last known ValidUntil for the price
                                current.ValidUntil = optimizedPrice.ValidUntil;
                            }
                            else
                            {
                                yield return current;
                                current = optimizedPrice;
                            }
                        }
                    }

                    if (current != null)
                    {
                        yield return current;
                    }
                }
            }
        }

        private class GroupingComparer : IEqualityComparer<IPriceValue>
        {
            public static readonly GroupingComparer Instance = new GroupingComparer();

            public bool Equals(IPriceValue x, IPriceValue y)
            {
                return x.CatalogKey.Equals(y.CatalogKey) &&
                       x.MarketId.Equals(y.MarketId) &&
                       x.UnitPrice.Currency.Equals(y.UnitPrice.Currency) &&
                       x.CustomerPricing.Equals(y.CustomerPricing);
            }

            public int GetHashCode(IPriceValue obj)
            {
                // MarketId is left out of the hash; this is allowed because Equals still compares
                // it, so values that are equal always get the same hash.
                return obj.CatalogKey.GetHashCode() + obj.UnitPrice.Currency.GetHashCode()*7 + obj.CustomerPricing.PriceCode.GetHashCode()*31;
            }
        }

        private class ValidityDateComparer : IComparer<DateTime?>, IEqualityComparer<DateTime?>
        {
            public static readonly ValidityDateComparer Instance = new ValidityDateComparer();

            /// <summary>
            /// Null means open-ended, so it sorts after every date. That keeps the unbounded end
            /// last in the list of validity boundaries.
            /// </summary>
            public int Compare(DateTime? x, DateTime? y)
            {
                if (x.HasValue)
                {
                    if (y.HasValue)
                    {
                        return DateTime.Compare(x.Value, y.Value);
                    }

                    return -1;
                }
                else if (y.HasValue)
                {
                    return 1;
                }

                return 0;
            }

            public bool Equals(DateTime? x, DateTime? y)
            {
                return x.HasValue == y.HasValue && (!x.HasValue || DateTime.Equals(x.Value, y.Value));
            }

            public int GetHashCode(DateTime? obj)
            {
                // The hash is 0 for null, matching Equals, which treats all nulls as equal.
                return obj.HasValue ? obj.GetHashCode() : 0;
            }
        }

        /// <summary>
        /// Every group passed in is non-empty, because GroupBy never makes empty groups, so reading
        /// index 0 cannot fail.
        /// </summary>
        private IEnumerable<OptimizedPriceValue> OptimizePriceGroup(List<IPriceValue> optimizationGroup)
        {
            CatalogKey catalogKey = optimizationGroup[0].CatalogKey;
            MarketId marketId = optimizationGroup[0].MarketId;
            CustomerPricing customerPricing = optimizationGroup[0].CustomerPricing;

            // Some dates/quantities may outer right ranges with null
            // We need to make sure those cells are covered even if it is
            // the only one in the range
            HashSet<DateTime?> validitySet = new HashSet<DateTime?>(ValidityDateComparer.Instance);
            // Collecting every ValidFrom, ValidUntil and MinQuantity cuts the group into a grid of
            // cells. For example, quantities 1 and 10 with dates D1, D2 and null give the cells
            // [1,10) and [10,∞) for both [D1,D2) and [D2,∞).
            HashSet<decimal> quantitySet = new HashSet<decimal>();
            foreach (var p in optimizationGroup)
            {
                validitySet.Add(p.ValidFrom);
                validitySet.Add(p.ValidUntil);
                quantitySet.Add(p.MinQuantity);
            }

            List<DateTime?> validities = new List<DateTime?>(validitySet.Count);
            validities.AddRange(validitySet.OrderBy(x => x, ValidityDateComparer.Instance));

            List<decimal> quantities = new List<decimal>(quantitySet.Count);
            quantities.AddRange(quantitySet.OrderBy(x => x));

            OptimizedPriceValue current;
            int quantityIndex;

            // Go through all active periods
            for (int validityIndex = 0; validityIndex < validities.Count - 1; validityIndex++)
            {
                // This .Value needs a non-null date. Null always sorts last and the loop stops one
                // index before the end, so only the last boundary can be null and it is only ever
                // used as validUntil.
                DateTime validFrom = validities[validityIndex].Value;
                DateTime? validUntil = validities[validityIndex + 1];
                current = null;
                
                // Go through all valid quantity ranges
                for (quantityIndex = 0; quantityIndex < quantities.Count; quantityIndex++)
                {
                    decimal minQuantity = quantities[quantityIndex];
                    // The highest quantity boundary has no upper limit, so MaxQuantity is null
                    // there.
                    decimal? maxQuantity = (quantityIndex != quantities.Count - 1) ? quantities[quantityIndex + 1] : null;

                    // Find price value matching the current range, if any
                    var bestMatchingPrice =
                        optimizationGroup.FirstOrDefault(pv =>
                                                         RangeMatchesPriceValue(minQuantity, validFrom, validUntil, pv));
                    
                    // If no price is matching this range, continue to the next range
                    if (bestMatchingPrice == null)
                    {
                        // A gap in quantity ends the current run, so ranges on either side of the
                        // gap are never merged.
                        if (current != null)
                        {
                            yield return current;
                            current = null;
                        }

                        continue;
                    }

                    if (current != null)
                    {
                        // Found a match, stitch together ranges with the same price
                        if (current.UnitPrice.Amount == bestMatchingPrice.UnitPrice.Amount)
                        {
                            // Extending the run widens its quantity range instead of emitting a
                            // new row for the same amount.
                            current.MaxQuantity = maxQuantity;
                            continue;
                        }

                        yield return current;
                    }

                    current = new OptimizedPriceValue
                                  {
                                      CatalogKey = catalogKey,
                                      MarketId = marketId,
                                      CustomerPricing = customerPricing,
                                      ValidFrom = validFrom,
                                      ValidUntil = validUntil,
                                      MinQuantity = minQuantity,
                                      MaxQuantity = maxQuantity,
                                      UnitPrice = bestMatchingPrice.UnitPrice
                                  };
                }

                if (current != null)
                {
                    yield return current;
                }
            }
        }

        /// <summary>
        /// A price covers a cell when its MinQuantity is at most the cell's lower quantity and its
        /// date range overlaps [validFrom, validUntil). Because ends are exclusive, a price ending
        /// exactly at validFrom does not match.
        /// </summary>
        private bool RangeMatchesPriceValue(decimal minQuantity, DateTime validFrom, DateTime? validUntil, IPriceValue priceValue)
        {
            // If a price is valid beyond the range's end, the price is not valid
            // Hence, if the range ends when or before the price is valid for, the price cannot match.
            if (priceValue.MinQuantity > minQuantity ||
                (validUntil.HasValue && validUntil <= priceValue.ValidFrom)
                || (priceValue.ValidUntil.HasValue && priceValue.ValidUntil <= validFrom))
            {
                return false;
            }

            return true;
        }
    }

    public  class OptimizedPriceValue : IOptimizedPriceValue
    {
        /// <summary>
        /// The caller supplies MaxQuantity, because IPriceValue only carries a lower quantity
        /// bound.
        /// </summary>
        public OptimizedPriceValue(IPriceValue price, decimal? maxQuantity)
        {
            this.CatalogKey = price.CatalogKey;
            this.MarketId = price.MarketId;
            this.CustomerPricing = price.CustomerPricing;
            this.ValidFrom = price.ValidFrom;
            this.ValidUntil = price.ValidUntil;
            this.MinQuantity = price.MinQuantity;
            this.MaxQuantity = maxQuantity;
            this.UnitPrice = price.UnitPrice;
        }

        // used from optimizer
        internal OptimizedPriceValue()
        {
        }

        #region IOptimizedPriceValue Members
        public CatalogKey CatalogKey { get; internal set; }
        public MarketId MarketId { get; internal set; }
        public CustomerPricing CustomerPricing { get; internal set; }
        public DateTime ValidFrom { get; internal set; }
        public DateTime? ValidUntil { get; internal set; }
        public decimal MinQuantity { get; internal set; }
        public decimal? MaxQuantity { get; internal set; }
        public Money UnitPrice { get; internal set; }
        #endregion
    }
}
