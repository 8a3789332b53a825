/*
 * Computes tax as Money using the market and shipping address. The single-item overloads start
 * from a base price, and the multi-item overload starts from a currency.
 */
using System.Collections.Generic;
using Mediachase.Commerce;

namespace EPiServer.Commerce.Order
{
    public interface ITaxCalculator
    {
        Money GetSalesTax(ILineItem lineItem, IMarket market, IOrderAddress shippingAddress, Money basePrice);
        Money GetSalesTax(IEnumerable<ILineItem> lineItems, IMarket market, IOrderAddress shippingAddress, Currency currency);
        Money GetShippingTax(ILineItem lineItem, IMarket market, IOrderAddress shippingAddress, Money basePrice);
    }
}
