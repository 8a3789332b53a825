namespace Mediachase.Commerce.Pricing
{
    /// <summary>
    /// A price value as it is stored, with its own id.
    /// </summary>
    public interface IPriceDetailValue : IPriceValue
    {
        /// <summary>
        /// Gets the id of the stored price value.
        /// </summary>
        long PriceValueId { get; }
    }
}
