/*
 * Enables billing address editing only when the base editable check passes and the order status is
 * InProgress, AwaitingExchange or PartiallyShipped; any other status, such as OnHold or Completed,
 * disables it. The command's action is inherited.
 */
namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    using EPiServer.Commerce.Order;
    using Mediachase.Commerce.Orders.Managers;
    using Mediachase.Commerce.Orders;

    public class EditBillingAddressHandler : EditableCommandHandler
    {
        protected override bool IsCommandEnable(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            bool result = base.IsCommandEnable(order, cp);
            
            if (result)
            {
                OrderStatus orderStatus = OrderStatusManager.GetOrderGroupStatus(order);
                result = orderStatus == OrderStatus.InProgress || orderStatus == OrderStatus.AwaitingExchange ||
                    OrderStatus.PartiallyShipped == orderStatus;
            }

            return result;
        }
    }
}
