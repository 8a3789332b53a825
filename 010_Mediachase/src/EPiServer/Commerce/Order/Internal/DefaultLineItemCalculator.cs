using System.Collections.Generic;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Works out line item prices from the placed price, the quantity and the discounts on the line,
    /// rounded to the currency. The extended price takes off both the entry and the order discount
    /// (10 at 3 with discounts 2 and 1 gives 27); the discounted price takes off the entry discount
    /// only (28).
    /// </summary>
    [ServiceConfiguration(typeof(ILineItemCalculator), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultLineItemCalculator : ILineItemCalculator
    {
        private readonly ITaxCalculator _taxCalculator;

        public DefaultLineItemCalculator(ITaxCalculator taxCalculator)
        {
            _taxCalculator = taxCalculator;
        }

        public virtual Money GetExtendedPrice(ILineItem lineItem, Currency currency)
        {
            return new Money(currency.Round(lineItem.PlacedPrice * lineItem.Quantity - lineItem.GetEntryDiscountValue() - lineItem.GetOrderDiscountValue()), currency);
        }

        public virtual Money GetDiscountedPrice(ILineItem lineItem, Currency currency)
        {
            return new Money(currency.Round(lineItem.PlacedPrice * lineItem.Quantity - lineItem.GetEntryDiscountValue()), currency);
        }

        public virtual LineItemPrices GetLineItemPrices(ILineItem lineItem, Currency currency)
        {
            return new LineItemPrices(GetExtendedPrice(lineItem, currency), GetDiscountedPrice(lineItem, currency));
        }

        /// <summary>
        /// Gets the sales tax on the extended price. A line item that keeps its calculated amounts
        /// gives its stored tax while that is up to date, and stores a freshly worked out one.
        /// </summary>
        public virtual Money GetSalesTax(ILineItem lineItem, IMarket market, Currency currency, IOrderAddress shippingAddress)
        {
            var calculatedAmount = lineItem as ILineItemCalculatedAmount;
            if (calculatedAmount != null && calculatedAmount.IsSalesTaxUpToDate)
            {
                return new Money(calculatedAmount.SalesTax, currency);
            }

            var salesTax = _taxCalculator.GetSalesTax(lineItem, market, shippingAddress, GetExtendedPrice(lineItem, currency));
            if (calculatedAmount != null)
            {
                calculatedAmount.SalesTax = salesTax.Amount;
                calculatedAmount.IsSalesTaxUpToDate = true;
            }
            return salesTax;
        }

        public virtual Money GetSalesTax(IEnumerable<ILineItem> lineItems, IMarket market, Currency currency, IOrderAddress shippingAddress)
        {
            var total = new Money(decimal.Zero, currency);
            foreach (var lineItem in lineItems)
            {
                total += GetSalesTax(lineItem, market, currency, shippingAddress);
            }
            return new Money(currency.Round(total.Amount), currency);
        }
    }
}
