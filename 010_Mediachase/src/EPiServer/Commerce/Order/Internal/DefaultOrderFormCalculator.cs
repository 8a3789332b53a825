using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Works out the amounts of an order form from its shipments. The total is the items sub total,
    /// plus the discounted shipping costs and the handling total, plus sales and shipping tax unless
    /// the market's prices already include tax.
    /// </summary>
    [ServiceConfiguration(typeof(IOrderFormCalculator), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultOrderFormCalculator : IOrderFormCalculator
    {
        private readonly IShippingCalculator _shippingCalculator;

        public DefaultOrderFormCalculator(IShippingCalculator shippingCalculator)
        {
            _shippingCalculator = shippingCalculator;
        }

        public virtual Money GetTotal(IOrderForm orderForm, IMarket market, Currency currency)
        {
            return GetOrderFormTotals(orderForm, market, currency).Total;
        }

        public virtual Money GetSubTotal(IOrderForm orderForm, Currency currency)
        {
            return Sum(orderForm.Shipments.Select(shipment => _shippingCalculator.GetShippingItemsTotal(shipment, currency)), currency);
        }

        public virtual Money GetHandlingTotal(IOrderForm orderForm, Currency currency)
        {
            return new Money(currency.Round(orderForm.HandlingTotal), currency);
        }

        public virtual Money GetShippingSubTotal(IOrderForm orderForm, IMarket market, Currency currency)
        {
            return Sum(orderForm.Shipments.Select(shipment => _shippingCalculator.GetDiscountedShippingAmount(shipment, market, currency)), currency);
        }

        public virtual Money GetDiscountTotal(IOrderForm orderForm, Currency currency)
        {
            // A line item that several shipments ship counts once.
            return Sum(orderForm.Shipments.SelectMany(shipment => shipment.LineItems).Distinct().Select(lineItem => lineItem.GetDiscountTotal(currency)), currency);
        }

        public virtual OrderFormTotals GetOrderFormTotals(IOrderForm orderForm, IMarket market, Currency currency)
        {
            var shippingTotals = orderForm.Shipments.ToDictionary(shipment => shipment, shipment => _shippingCalculator.GetShippingTotals(shipment, market, currency));
            var subTotal = Sum(shippingTotals.Values.Select(totals => totals.ItemsTotal), currency);
            var shippingTotal = Sum(shippingTotals.Values.Select(totals => totals.ShippingCost), currency);
            var handlingTotal = GetHandlingTotal(orderForm, currency);
            var taxTotal = GetTaxTotal(orderForm, market, currency);
            var total = subTotal + shippingTotal + handlingTotal;
            // The market's rule decides; without a market the form's own flag does.
            if (!(market?.PricesIncludeTax ?? orderForm.PricesIncludeTax))
            {
                total += taxTotal;
            }

            return new OrderFormTotals(handlingTotal, shippingTotal, subTotal, taxTotal, total, GetDiscountTotal(orderForm, currency), shippingTotals);
        }

        public virtual Money GetTaxTotal(IOrderForm orderForm, IMarket market, Currency currency)
        {
            return Sum(orderForm.Shipments.Select(shipment =>
                _shippingCalculator.GetSalesTax(shipment, market, currency) + _shippingCalculator.GetShippingTax(shipment, market, currency)), currency);
        }

        private static Money Sum(IEnumerable<Money> amounts, Currency currency)
        {
            return amounts.Aggregate(new Money(decimal.Zero, currency), (total, amount) => total + amount);
        }
    }
}
