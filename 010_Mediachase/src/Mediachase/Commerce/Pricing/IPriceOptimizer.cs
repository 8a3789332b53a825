using System.Collections.Generic;

namespace Mediachase.Commerce.Pricing
{
    /// <summary>
    /// Reduces a set of prices to the best price for each quantity and time range.
    /// </summary>
    public interface IPriceOptimizer
    {
        /// <summary>
        /// Returns the best prices of the given prices.
        /// </summary>
        /// <param name="prices">The prices to optimize.</param>
        IEnumerable<IOptimizedPriceValue> OptimizePrices(IEnumerable<IPriceValue> prices);
    }
}
