using EPiServer.ServiceLocation;
using Mediachase.Commerce;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Works out the prices of the returned part of a line item. The discounts on the line are taken
    /// per unit, rounded to the currency, and counted for each returned unit: an entry discount of 10.00
    /// over 3 units gives 3.33 a unit, so returning 2 units takes off 6.66.
    /// </summary>
    [ServiceConfiguration(typeof(IReturnLineItemCalculator), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultReturnLineItemCalculator : IReturnLineItemCalculator
    {
        private readonly ITaxCalculator _taxCalculator;

        public DefaultReturnLineItemCalculator(ITaxCalculator taxCalculator)
        {
            _taxCalculator = taxCalculator;
        }

        public virtual Money GetExtendedPrice(IReturnLineItem returnLineItem, Currency currency)
        {
            var discounts = UnitDiscount(returnLineItem, returnLineItem.GetEntryDiscountValue(), currency)
                + UnitDiscount(returnLineItem, returnLineItem.GetOrderDiscountValue(), currency);
            return new Money(currency.Round((returnLineItem.PlacedPrice - discounts) * returnLineItem.ReturnQuantity), currency);
        }

        public virtual Money GetDiscountedPrice(IReturnLineItem returnLineItem, Currency currency)
        {
            var discount = UnitDiscount(returnLineItem, returnLineItem.GetEntryDiscountValue(), currency);
            return new Money(currency.Round((returnLineItem.PlacedPrice - discount) * returnLineItem.ReturnQuantity), currency);
        }

        public virtual Money GetSalesTax(IReturnLineItem returnLineItem, IMarket market, Currency currency, IOrderAddress shippingAddress)
        {
            return _taxCalculator.GetSalesTax(returnLineItem, market, shippingAddress, GetExtendedPrice(returnLineItem, currency));
        }

        public virtual LineItemPrices GetLineItemPrices(IReturnLineItem returnLineItem, Currency currency)
        {
            return new LineItemPrices(GetExtendedPrice(returnLineItem, currency), GetDiscountedPrice(returnLineItem, currency));
        }

        private static decimal UnitDiscount(ILineItem lineItem, decimal discount, Currency currency)
        {
            return lineItem.Quantity == decimal.Zero ? decimal.Zero : currency.Round(discount / lineItem.Quantity);
        }
    }
}
