using System.Collections.Generic;
using Mediachase.Commerce;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Contains methods for calculating line item prices.
    /// </summary>
    public interface ILineItemCalculator
    {
        /// <summary>
        /// Gets the extended price of the line item.
        /// Which is PlacedPrice * quantity - discount amount of line item.
        /// </summary>
        /// <param name="lineItem">The line item.</param>
        /// <param name="currency">The currency.</param>
        /// <returns>Price.</returns>
        Mediachase.Commerce.Money GetExtendedPrice(ILineItem lineItem, Mediachase.Commerce.Currency currency);

        /// <summary>
        /// Gets the discounted price of the line item.
        /// Which is PlacedPrice - discount amount of line item.
        /// </summary>
        /// <param name="lineItem">The line item.</param>
        /// <param name="currency">The currency.</param>
        /// <returns>Price.</returns>
        Money GetDiscountedPrice(ILineItem lineItem, Currency currency);

        /// <summary>
        /// Gets the price of the line item from catalog.
        /// </summary>
        /// <param name="lineItem">The line item.</param>
        /// <param name="currency">The currency.</param>
        /// <returns>The catalog price of the line item at that time</returns>
        LineItemPrices GetLineItemPrices(ILineItem lineItem, Currency currency);

        /// <summary>
        /// Gets the sales tax amount with specified market and shipping address.
        /// </summary>
        /// <param name="lineItem">The line item.</param>
        /// <param name="market">The market.</param>
        /// <param name="currency">The currency.</param>
        /// <param name="shippingAddress">The ship address.</param>
        /// <returns>Price.</returns>
        Money GetSalesTax(ILineItem lineItem, IMarket market, Currency currency, IOrderAddress shippingAddress);

        /// <summary>
        /// Gets the sales tax amount of line items with specified market and shipping address.
        /// </summary>
        /// <param name="lineItems">The line items.</param>
        /// <param name="market">The market.</param>
        /// <param name="currency">The currency.</param>
        /// <param name="shippingAddress">The ship address.</param>
        /// <returns>Price.</returns>
        Money GetSalesTax(IEnumerable<ILineItem> lineItems, IMarket market, Currency currency, IOrderAddress shippingAddress);
    }
}
