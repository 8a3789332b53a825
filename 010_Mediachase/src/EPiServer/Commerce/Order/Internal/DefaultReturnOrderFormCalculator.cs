using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Works out the amounts of a return order form from the returned line items of its shipments.
    /// The total is the returned items' sub total plus the handling total, plus their sales tax unless
    /// the market's prices already include tax.
    /// </summary>
    [ServiceConfiguration(typeof(IReturnOrderFormCalculator), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultReturnOrderFormCalculator : IReturnOrderFormCalculator
    {
        private readonly IReturnLineItemCalculator _returnLineItemCalculator;
        private readonly IShippingCalculator _shippingCalculator;

        public DefaultReturnOrderFormCalculator(IReturnLineItemCalculator returnLineItemCalculator, IShippingCalculator shippingCalculator)
        {
            _returnLineItemCalculator = returnLineItemCalculator;
            _shippingCalculator = shippingCalculator;
        }

        public virtual Money GetTotal(IReturnOrderForm returnOrderForm, IMarket market, Currency currency)
        {
            return GetReturnOrderFormTotals(returnOrderForm, market, currency).Total;
        }

        public virtual Money GetSubTotal(IReturnOrderForm returnOrderForm, Currency currency)
        {
            return Sum(returnOrderForm.Shipments.Select(shipment => _shippingCalculator.GetShippingReturnItemsTotal(shipment, currency)), currency);
        }

        public virtual Money GetHandlingTotal(IReturnOrderForm returnOrderForm, Currency currency)
        {
            return new Money(currency.Round(returnOrderForm.HandlingTotal), currency);
        }

        /// <summary>
        /// Gets the returned share of the order level discounts on the line items.
        /// </summary>
        public virtual Money GetOrderDiscountTotal(IReturnOrderForm returnOrderForm, Currency currency)
        {
            return Sum(ReturnLineItems(returnOrderForm).Select(lineItem =>
                _returnLineItemCalculator.GetDiscountedPrice(lineItem, currency) - _returnLineItemCalculator.GetExtendedPrice(lineItem, currency)), currency);
        }

        /// <summary>
        /// Gets the returned share of all discounts on the line items, entry and order level.
        /// </summary>
        public virtual Money GetDiscountTotal(IReturnOrderForm returnOrderForm, Currency currency)
        {
            return Sum(ReturnLineItems(returnOrderForm).Select(lineItem =>
                new Money(currency.Round(lineItem.PlacedPrice * lineItem.ReturnQuantity), currency) - _returnLineItemCalculator.GetExtendedPrice(lineItem, currency)), currency);
        }

        public virtual Money GetReturnTaxTotal(IReturnOrderForm returnOrderForm, IMarket market, Currency currency)
        {
            return Sum(returnOrderForm.Shipments.Select(shipment => _shippingCalculator.GetReturnSalesTax(shipment, market, currency)), currency);
        }

        public virtual OrderFormTotals GetReturnOrderFormTotals(IReturnOrderForm returnOrderForm, IMarket market, Currency currency)
        {
            var shippingTotals = returnOrderForm.Shipments.ToDictionary(shipment => shipment, shipment => _shippingCalculator.GetReturnShippingTotals(shipment, currency));
            var subTotal = Sum(shippingTotals.Values.Select(totals => totals.ItemsTotal), currency);
            var shippingTotal = Sum(shippingTotals.Values.Select(totals => totals.ShippingCost), currency);
            var handlingTotal = GetHandlingTotal(returnOrderForm, currency);
            var taxTotal = GetReturnTaxTotal(returnOrderForm, market, currency);
            var total = subTotal + shippingTotal + handlingTotal;
            if (!(market?.PricesIncludeTax ?? returnOrderForm.PricesIncludeTax))
            {
                total += taxTotal;
            }

            return new OrderFormTotals(handlingTotal, shippingTotal, subTotal, taxTotal, total, GetDiscountTotal(returnOrderForm, currency), shippingTotals);
        }

        private static IEnumerable<IReturnLineItem> ReturnLineItems(IReturnOrderForm returnOrderForm)
        {
            return returnOrderForm.Shipments.SelectMany(shipment => shipment.LineItems).OfType<IReturnLineItem>();
        }

        private static Money Sum(IEnumerable<Money> amounts, Currency currency)
        {
            return amounts.Aggregate(new Money(decimal.Zero, currency), (total, amount) => total + amount);
        }
    }
}
