/*
 * Exposes a settable decimal shipment discount on the implementing object.
 */
namespace EPiServer.Commerce.Order
{
    public interface IShipmentDiscountAmount
    {
        decimal ShipmentDiscount { get; set; }
    }
}
