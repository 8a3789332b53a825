namespace Mediachase.Commerce.Pricing
{
    /// <summary>
    /// A price value that holds for a range of quantities.
    /// </summary>
    public interface IOptimizedPriceValue : IPriceValue
    {
        /// <summary>
        /// Gets the quantity up to which the price holds, or null when there is no upper bound.
        /// </summary>
        decimal? MaxQuantity { get; }
    }
}
