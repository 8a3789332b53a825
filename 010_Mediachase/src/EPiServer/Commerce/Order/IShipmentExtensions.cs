/*
 * Shipment pricing extensions. Each pair of overloads forwards to an IShippingCalculator: either
 * one passed in, or one resolved once from the service locator on first use and then shared.
 * GetShipmentDiscountPrice does not use the calculator; it wraps the shipment's own discount
 * amount in the requested currency.
 */
using EPiServer.Commerce.Order.Internal;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using System;

namespace EPiServer.Commerce.Order
{
    public static class IShipmentExtensions
    {
        private static readonly Lazy<IShippingCalculator> ShippingCalculator = new Lazy<IShippingCalculator>(
            () => ServiceLocator.Current.GetInstance<IShippingCalculator>());

        public static Money GetShippingCost(this IShipment shipment, IMarket market, Currency currency) => GetShippingCost(shipment, market, currency, ShippingCalculator.Value);
        public static Money GetShippingCost(this IShipment shipment, IMarket market, Currency currency, IShippingCalculator calculator) => calculator.GetShippingCost(shipment, market, currency);

        public static Money GetShippingItemsTotal(this IShipment shipment, Currency currency) => GetShippingItemsTotal(shipment, currency, ShippingCalculator.Value);
        public static Money GetShippingItemsTotal(this IShipment shipment, Currency currency, IShippingCalculator calculator) => calculator.GetShippingItemsTotal(shipment, currency);

        public static Money GetShippingReturnItemsTotal(this IShipment shipment, Currency currency) => GetShippingReturnItemsTotal(shipment, currency, ShippingCalculator.Value);
        public static Money GetShippingReturnItemsTotal(this IShipment shipment, Currency currency, IShippingCalculator calculator) => calculator.GetShippingReturnItemsTotal(shipment, currency);

        public static Money GetShipmentDiscountPrice(this IShipment shipment, Currency currency)
        {
            // The currency is attached to the decimal discount, not converted. For example, a
            // discount of 12 requested in EUR gives 12 EUR.
            return new Money(shipment.GetShipmentDiscount(), currency);
        }
    }
}
