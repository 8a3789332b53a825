/*
 * Enables payment editing whenever the base editable check passes and the order's status is
 * anything other than OnHold; the action itself is inherited.
 */
namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    using EPiServer.Commerce.Order;
    using Mediachase.Commerce.Orders;
    using Mediachase.Commerce.Orders.Managers;

    public class EditPaymentEnableHandler : EditableCommandHandler
    {
        protected override bool IsCommandEnable(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            bool result = base.IsCommandEnable(order, cp);

            if (result)
            {
                result = !(OrderStatusManager.GetOrderGroupStatus(order) == OrderStatus.OnHold);
            }

            return result;
        }
    }
}
