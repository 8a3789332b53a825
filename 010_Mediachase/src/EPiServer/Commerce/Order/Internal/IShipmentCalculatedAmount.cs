/*
 * Caches shipment cost and shipping tax, each with its own up-to-date flag.
 */
namespace EPiServer.Commerce.Order.Internal
{
    public interface IShipmentCalculatedAmount
    {
        bool IsShippingCostUpToDate { get; set; }

        bool IsShippingTaxUpToDate { get; set; }

        decimal ShippingCost { get; set; }

        decimal ShippingTax { get; set; }
    }
}
