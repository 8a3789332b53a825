using Mediachase.Commerce;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Contains methods for calculating return order form prices.
    /// </summary>
    public interface IReturnLineItemCalculator
    {
        /// <summary>
        /// Gets the extended price of the line item.
        /// </summary>
        /// <param name="returnLineItem">The line item.</param>
        /// <param name="currency">The currency.</param>
        /// <returns>Price.</returns>
        Money GetExtendedPrice(IReturnLineItem returnLineItem, Currency currency);

        /// <summary>
        /// Gets the discounted price of the return line item.
        /// </summary>
        /// <param name="returnLineItem">The return line item.</param>
        /// <param name="currency">The currency.</param>
        /// <returns>Price.</returns>
        Money GetDiscountedPrice(IReturnLineItem returnLineItem, Currency currency);

        /// <summary>
        /// Gets the sales tax amount of the return line item with specified market and shipping address.
        /// </summary>
        /// <param name="returnLineItem">The return line item.</param>
        /// <param name="market">The market.</param>
        /// <param name="currency">The currency.</param>
        /// <param name="shippingAddress">The shipping address.</param>
        /// <returns>Price.</returns>
        Money GetSalesTax(IReturnLineItem returnLineItem, IMarket market, Currency currency, IOrderAddress shippingAddress);

        /// <summary>
        /// Gets the catalog price of the return line item.
        /// </summary>
        /// <param name="returnLineItem">The return line item.</param>
        /// <param name="currency">The currency.</param>
        /// <returns>The catalog price of the return line item at that time</returns>
        LineItemPrices GetLineItemPrices(IReturnLineItem returnLineItem, Currency currency);
    }
}
