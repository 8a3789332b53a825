/*
 * Declares shipping calculations for an IShipment, each returning Money in the given currency,
 * with most also taking the market. Cost, discounted amount, item totals, shipping tax and sales
 * tax come in sale and return variants. Two methods gather results into ShippingTotals.
 */
using Mediachase.Commerce;

namespace EPiServer.Commerce.Order
{
    public interface IShippingCalculator
    {
        Money GetShippingCost(IShipment shipment, IMarket market, Currency currency);
        Money GetDiscountedShippingAmount(IShipment shipment, IMarket market, Currency currency);
        Money GetShippingItemsTotal(IShipment shipment, Currency currency);
        Money GetShippingReturnItemsTotal(IShipment shipment, Currency currency);
        ShippingTotals GetShippingTotals(IShipment shipment, IMarket market, Currency currency);
        Money GetShippingTax(IShipment shipment, IMarket market, Currency currency);
        Money GetSalesTax(IShipment shipment, IMarket market, Currency currency);
        Money GetReturnShippingTax(IShipment shipment, IMarket market, Currency currency);
        Money GetReturnSalesTax(IShipment shipment, IMarket market, Currency currency);
        ShippingTotals GetReturnShippingTotals(IShipment shipment, Currency currency);
    }
}
