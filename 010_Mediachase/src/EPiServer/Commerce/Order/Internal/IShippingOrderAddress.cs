/*
 * Links an order address to a shipment's calculated amounts and signals address changes.
 */
using EPiServer.Commerce.Storage;

namespace EPiServer.Commerce.Order.Internal
{
    public interface IShippingOrderAddress : IOrderAddress, IExtendedProperties
    {
        IShipmentCalculatedAmount Shipment { get; set; }

        void ShippingAddressChanged();
    }
}
