/*
 * Enables the quick order-info edit when the edit lock allows the current user and the plan's
 * status is InProgress, AwaitingExchange or PartiallyShipped. Running it only claims the edit
 * lock, through the inherited DoCommand.
 */
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Ibn.Web.UI;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    public class QuickEditOrderInfoHandler : EditableCommandHandler
    {
        #region CommandHandler
        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
        {
            bool result = base.IsCommandEnable(order, cp);
            if (result)
            {
                // The status is checked only after the lock test passes.
                var status = OrderStatusManager.GetOrderGroupStatus(order);
                result = status == OrderStatus.InProgress || status == OrderStatus.AwaitingExchange || OrderStatus.PartiallyShipped == status;
            }
            return result;
        }
        #endregion
    }
}
