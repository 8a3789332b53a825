/*
 * Decides which operations a shipment status allows by comparing it with the built-in static
 * statuses. All four methods are virtual, so a derived service can change the rules.
 */
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Orders
{
    [ServiceConfiguration(typeof(OrderShipmentStatusService))]
    public class OrderShipmentStatusService
    {
        public virtual bool IsReleaseable(OrderShipmentStatus status)
        {
            // The comparison is by reference, since the class defines no == operator, so an equal
            // copy of a built-in status does not match.
            return status == OrderShipmentStatus.AwaitingInventory || status == OrderShipmentStatus.InventoryAssigned;
        }

        public virtual bool IsCancellable(OrderShipmentStatus status)
        {
            return status != OrderShipmentStatus.Shipped && status != OrderShipmentStatus.Cancelled;
        }

        public virtual bool IsEditable(OrderShipmentStatus status)
        {
            return status == OrderShipmentStatus.InventoryAssigned || status == OrderShipmentStatus.AwaitingInventory;
        }

        public virtual bool IsAddressEditable(OrderShipmentStatus status)
        {
            return status != OrderShipmentStatus.Shipped && status != OrderShipmentStatus.Cancelled && status != OrderShipmentStatus.OnHold;
        }
    }
}
