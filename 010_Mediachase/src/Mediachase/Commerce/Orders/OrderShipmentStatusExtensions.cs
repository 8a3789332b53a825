/*
 * Exposes the shipment status checks as extension methods on OrderShipmentStatus. Each one
 * forwards to the OrderShipmentStatusService taken from the service locator, so a replacement
 * registered for that service changes these answers too.
 */
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Orders
{
    public static class OrderShipmentStatusExtensions
    {
        /// <summary>
        /// All four methods share this field, and each call reads it through its Service property.
        /// </summary>
        private static Injected<OrderShipmentStatusService> _orderShipmentStatusService;

        public static bool IsReleaseable(this OrderShipmentStatus status)
        {
            return _orderShipmentStatusService.Service.IsReleaseable(status);
        }

        public static bool IsCancellable(this OrderShipmentStatus status)
        {
            return _orderShipmentStatusService.Service.IsCancellable(status);
        }

        public static bool IsEditable(this OrderShipmentStatus status)
        {
            return _orderShipmentStatusService.Service.IsEditable(status);
        }

        public static bool IsAddressEditable(this OrderShipmentStatus status)
        {
            return _orderShipmentStatusService.Service.IsAddressEditable(status);
        }
    }
}
