/*
 * Answers whether an order status allows holding or cancelling, with both rules built on fixed
 * sets of the built-in statuses.
 */
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Orders
{
    [ServiceConfiguration(typeof(OrderStatusService))]
    public class OrderStatusService
    {
        /// <summary>
        /// Compares by reference, since OrderStatus defines no == operator, so only the shared
        /// static instances match, not equal copies.
        /// </summary>
        public virtual bool IsHoldable(OrderStatus orderStatus)
            => orderStatus == OrderStatus.InProgress || orderStatus == OrderStatus.PartiallyShipped || orderStatus == OrderStatus.AwaitingExchange;

        public virtual bool IsCancellable(OrderStatus orderStatus)
            => orderStatus == OrderStatus.InProgress || orderStatus == OrderStatus.AwaitingExchange;
    }
}
