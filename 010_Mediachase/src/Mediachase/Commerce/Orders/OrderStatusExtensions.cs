using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Orders
{
    public static class OrderStatusExtensions
    {
        /// <summary>
        /// The service is resolved from the container on use, so registering a subclass of
        /// OrderStatusService changes what these extension methods return.
        /// </summary>
        private static Injected<OrderStatusService> _orderStatusService = default;

        /// <summary>
        /// Determines whether [is holdable] [the specified order status].
        /// </summary>
        /// <param name="orderStatus">The order status.</param>
        /// <returns>
        /// <c>true</c> if the specified order status is holdable; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsHoldable(this OrderStatus orderStatus)
            => _orderStatusService.Service.IsHoldable(orderStatus);

        /// <summary>
        /// Determines whether [is cancellable] [the specified order status].
        /// </summary>
        /// <param name="orderStatus">The order status.</param>
        /// <returns>
        /// <c>true</c> if [is cancellable] [the specified order status]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCancellable(this OrderStatus orderStatus)
            => _orderStatusService.Service.IsCancellable(orderStatus);
    }
}
