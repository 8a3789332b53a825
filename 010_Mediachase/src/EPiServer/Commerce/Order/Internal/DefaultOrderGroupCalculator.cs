using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.Markets;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Works out the amounts of an order group as the sums over its order forms, in the group's
    /// currency and with the rules of the group's market.
    /// </summary>
    [ServiceConfiguration(typeof(IOrderGroupCalculator), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultOrderGroupCalculator : IOrderGroupCalculator
    {
        private readonly IOrderFormCalculator _orderFormCalculator;
        private readonly IMarketService _marketService;

        public DefaultOrderGroupCalculator(IOrderFormCalculator orderFormCalculator, IMarketService marketService)
        {
            _orderFormCalculator = orderFormCalculator;
            _marketService = marketService;
        }

        public virtual Money GetTotal(IOrderGroup orderGroup)
        {
            return GetOrderGroupTotals(orderGroup).Total;
        }

        public virtual Money GetSubTotal(IOrderGroup orderGroup)
        {
            return Sum(orderGroup, form => _orderFormCalculator.GetSubTotal(form, orderGroup.Currency));
        }

        public virtual Money GetHandlingTotal(IOrderGroup orderGroup)
        {
            return Sum(orderGroup, form => _orderFormCalculator.GetHandlingTotal(form, orderGroup.Currency));
        }

        public virtual Money GetShippingSubTotal(IOrderGroup orderGroup)
        {
            var market = GetMarket(orderGroup);
            return Sum(orderGroup, form => _orderFormCalculator.GetShippingSubTotal(form, market, orderGroup.Currency));
        }

        public virtual Money GetOrderDiscountTotal(IOrderGroup orderGroup)
        {
            return Sum(orderGroup, form => _orderFormCalculator.GetDiscountTotal(form, orderGroup.Currency));
        }

        public virtual OrderGroupTotals GetOrderGroupTotals(IOrderGroup orderGroup)
        {
            var market = GetMarket(orderGroup);
            var currency = orderGroup.Currency;
            var formTotals = orderGroup.Forms.ToDictionary(form => form, form => _orderFormCalculator.GetOrderFormTotals(form, market, currency));

            return new OrderGroupTotals(
                Sum(formTotals.Values.Select(totals => totals.SubTotal), currency),
                Sum(formTotals.Values.Select(totals => totals.Total), currency),
                Sum(formTotals.Values.Select(totals => totals.ShippingTotal), currency),
                Sum(formTotals.Values.Select(totals => totals.TaxTotal), currency),
                Sum(formTotals.Values.Select(totals => totals.HandlingTotal), currency),
                formTotals);
        }

        public virtual Money GetTaxTotal(IOrderGroup orderGroup)
        {
            var market = GetMarket(orderGroup);
            return Sum(orderGroup, form => _orderFormCalculator.GetTaxTotal(form, market, orderGroup.Currency));
        }

        private IMarket GetMarket(IOrderGroup orderGroup)
        {
            return _marketService.GetMarket(orderGroup.MarketId);
        }

        private static Money Sum(IOrderGroup orderGroup, System.Func<IOrderForm, Money> amount)
        {
            return Sum(orderGroup.Forms.Select(amount), orderGroup.Currency);
        }

        private static Money Sum(IEnumerable<Money> amounts, Currency currency)
        {
            return amounts.Aggregate(new Money(decimal.Zero, currency), (total, amount) => total + amount);
        }
    }
}
