/*
 * Turns a set of prices into non-overlapping slices of validity period and quantity band, each
 * with the lowest price that applies. OptimizePrices groups prices by catalog key, market,
 * currency and customer pricing, sorts each group by amount, and passes it to OptimizePriceGroup.
 * That method cuts time at every start and end date and quantity at every minimum quantity, picks
 * the cheapest matching price per cell and merges neighbouring bands with the same amount.
 * OptimizePrices then joins back-to-back periods with equal bounds and amount. Output is produced
 * lazily through iterators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce.Catalog;

namespace Mediachase.Commerce.Pricing.Database
{
    public class PriceGroupOptimizer
    {
        /// <summary>
        /// The optimizer keeps no state, so one shared instance serves all callers.
        /// </summary>
        public static readonly PriceGroupOptimizer Instance = new PriceGroupOptimizer();

        public IEnumerable<OptimizedPriceValue> OptimizePrices(IEnumerable<IPriceValue> priceGroup)
        {
            // The ascending sort by amount matters: OptimizePriceGroup takes the first matching
            // price, which is therefore the cheapest.
            foreach (var optimizationGroup in priceGroup.GroupBy(p => p, GroupingComparer.Instance).Select(g => g.OrderBy(p => p.UnitPrice.Amount).ToList()))
            {
                var optimized = OptimizePriceGroup(optimizationGroup);
                // Second pass: slices with the same minimum and maximum quantity and price are joined when one
                // ends exactly where the next begins, so [Jan 1, Feb 1) and [Feb 1, Mar 1) become
                // [Jan 1, Mar 1).
                foreach (var group in optimized.GroupBy(p => new { p.MinQuantity, p.MaxQuantity, UnitPrice = p.UnitPrice.Amount }).Select(g => g.OrderBy(p => p.ValidFrom).ToList()))
                {
                    OptimizedPriceValue last = null;
                    foreach (var optimizedPriceValue in group)
                    {
                        if (last == null)
                        {
                            last = optimizedPriceValue;
                        }
                        else if (last.ValidUntil != null && last.ValidUntil == optimizedPriceValue.ValidFrom)
                        {
                            // A null ValidUntil is open-ended and never equals a following start,
                            // so only bounded slices extend; the earlier slice object is widened
                            // in place and the later one is dropped.
                            last.ValidUntil = optimizedPriceValue.ValidUntil;
                        }
                        else
                        {
                            // A gap or overlap ends the run: emit it and continue from the current
                            // slice.
                            yield return last;
                            last = optimizedPriceValue;
                        }
                    }

                    // Emit the final run of each group.
                    if (last != null)
                    {
                        yield return last;
                    }
                }
            }
        }

        private IEnumerable<OptimizedPriceValue> OptimizePriceGroup(List<IPriceValue> optimizationGroup)
        {
            // GroupBy never yields an empty group, so index 0 exists, and all members share these
            // keys.
            var catalogKey = optimizationGroup[0].CatalogKey;
            var marketId = optimizationGroup[0].MarketId;
            var currency = optimizationGroup[0].UnitPrice.Currency;
            var customerPricing = optimizationGroup[0].CustomerPricing;

            // Start and end dates both become cut points, including a null end, which the comparer
            // sorts last and treats as one value, so at most one null exists and only as the final
            // boundary.
            var validityHash = new HashSet<DateTime?>(ValidityDateComparer.Instance);
            var quantityHash = new HashSet<decimal>();

            foreach (var priceValue in optimizationGroup)
            {
                validityHash.Add(priceValue.ValidFrom);
                validityHash.Add(priceValue.ValidUntil);
                // Only minimum quantities become cut points; each band runs to the next cut, and
                // the last band has no maximum.
                quantityHash.Add(priceValue.MinQuantity);
            }

            var validities = new List<DateTime?>(validityHash.Count);
            validities.AddRange(validityHash.OrderBy(x => x, ValidityDateComparer.Instance));

            var quantities = new List<decimal>(quantityHash.Count);
            quantities.AddRange(quantityHash.OrderBy(x => x));

            // Each adjacent pair of cut points is a time slice: prices valid Jan 1 to Mar 1 and
            // from Feb 1 with no end give cuts Jan 1, Feb 1, Mar 1, null and slices Jan 1–Feb 1,
            // Feb 1–Mar 1 and Mar 1 onward.
            for (var validityIndex = 0; validityIndex < validities.Count - 1; validityIndex++)
            {
                // Only the last cut can be null and this index stops before it, so Value always
                // holds a date here.
                var validFrom = validities[validityIndex].Value;
                var validUntil = validities[validityIndex + 1];

                OptimizedPriceValue curRange = null;

                for (var quantityIndex = 0; quantityIndex < quantities.Count; quantityIndex++)
                {
                    var minQuantity = quantities[quantityIndex];
                    // With cuts 0, 10 and 100 the bands are 0–10, 10–100, and 100 up with a null
                    // maximum.
                    var maxQuantity = quantityIndex != quantities.Count - 1 ? (decimal?)quantities[quantityIndex + 1] : null;

                    var bestMatchingPrice = optimizationGroup.FirstOrDefault(pv => RangeMatchesPriceValue(minQuantity, validFrom, validUntil, pv));

                    // No price covers this cell, so any running range is closed and no range spans
                    // the gap.
                    if (bestMatchingPrice == null)
                    {
                        if (curRange != null)
                        {
                            yield return curRange;
                            curRange = null;
                        }

                        continue;
                    }

                    // An equal amount in the next band widens the running range: cheapest 5.00 at
                    // bands 0 and 10 and 4.00 at 100 yield 0–100 at 5.00 and 100 up at 4.00.
                    if (curRange != null && curRange.UnitPrice.Amount == bestMatchingPrice.UnitPrice.Amount)
                    {
                        curRange.MaxQuantity = maxQuantity;
                    }
                    else
                    {
                        if (curRange != null)
                        {
                            yield return curRange;
                        }

                        curRange = new OptimizedPriceValue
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
                }

                // Emit the range still running when the quantity bands run out.
                if (curRange != null)
                {
                    yield return curRange;
                }
            }
        }

        /// <summary>
        /// A price fits a cell when its minimum quantity is at or below the band's minimum and its
        /// validity overlaps the slice; ends are exclusive, so a price ending Feb 1 does not match
        /// a slice starting Feb 1.
        /// </summary>
        private bool RangeMatchesPriceValue(decimal minQuantity, DateTime validFrom, DateTime? validUntil, IPriceValue priceValue)
        {
            if (priceValue.MinQuantity > minQuantity)
            {
                return false;
            }

            if (validUntil != null && validUntil <= priceValue.ValidFrom)
            {
                return false;
            }
            if (priceValue.ValidUntil != null && priceValue.ValidUntil <= validFrom)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Decides which prices are optimized together: same catalog key, market, currency and
        /// customer pricing.
        /// </summary>
        private class GroupingComparer : IEqualityComparer<IPriceValue>
        {
            public static readonly GroupingComparer Instance = new GroupingComparer();
            public bool Equals(IPriceValue x, IPriceValue y)
            {
                return x.CatalogKey.Equals(y.CatalogKey) && x.MarketId.Equals(y.MarketId) && 
                    x.UnitPrice.Currency.Equals(y.UnitPrice.Currency) && x.CustomerPricing.Equals(y.CustomerPricing);
            }

            /// <summary>
            /// Returns a hash code for the specified object.
            /// </summary>
            /// <returns>
            /// A hash code for the specified object.
            /// </returns>
            /// <param name="obj">The <see cref="T:System.Object"/> for which a hash code is to be returned.</param><exception cref="T:System.ArgumentNullException">The type of <paramref name="obj"/> is a reference type and <paramref name="obj"/> is null.</exception>
            public int GetHashCode(IPriceValue obj)
            {
                return obj.CatalogKey.GetHashCode() + obj.UnitPrice.Currency.GetHashCode() * 7 + obj.CustomerPricing.PriceCode.GetHashCode() * 31;
            }
        }

        /// <summary>
        /// Orders dates ascending with null after every date, so a missing end sorts as the latest
        /// point.
        /// </summary>
        private class ValidityDateComparer : IComparer<DateTime?>, IEqualityComparer<DateTime?>
        {
            public static readonly ValidityDateComparer Instance = new ValidityDateComparer();
            public int Compare(DateTime? x, DateTime? y)
            {
                if (x != null)
                {
                    if (y != null)
                    {
                        return DateTime.Compare(x.Value, y.Value);
                    }
                    return -1;
                }

                if (y != null)
                {
                    return 1;
                }

                return 0;
            }

            /// <summary>
            /// Determines whether the specified objects are equal.
            /// </summary>
            /// <returns>
            /// true if the specified objects are equal; otherwise, false.
            /// </returns>
            /// <param name="x">The first object of type <paramref name="">T</paramref> to compare.</param>
            /// <param name="y">The second object of type <paramref name="">T</paramref> to compare.</param>
            public bool Equals(DateTime? x, DateTime? y)
            {
                // Two nulls are equal; a null and a date never are.
                return x.HasValue == y.HasValue && (!x.HasValue || DateTime.Equals(x.Value, y.Value));
            }

            /// <summary>
            /// Returns a hash code for the specified object.
            /// </summary>
            /// <returns>
            /// A hash code for the specified object.
            /// </returns>
            /// <param name="obj">The <see cref="T:System.Object"/> for which a hash code is to be returned.</param><exception cref="T:System.ArgumentNullException">The type of <paramref name="obj"/> is a reference type and <paramref name="obj"/> is null.</exception>
            public int GetHashCode(DateTime? obj)
            {
                return obj == null ? 0 : obj.GetHashCode();
            }
        }

        /// <summary>
        /// Mutable so both passes can widen MaxQuantity and ValidUntil of a range after creating
        /// it.
        /// </summary>
        public class OptimizedPriceValue
        {
            public CatalogKey CatalogKey { get; set; }
            public MarketId MarketId { get; set; }
            public CustomerPricing CustomerPricing { get; set; }

            public DateTime ValidFrom { get; set; }
            public DateTime? ValidUntil { get; set; }

            public decimal MinQuantity { get; set; }
            public decimal? MaxQuantity { get; set; }

            public Money UnitPrice { get; set; }
        }
    }
}
