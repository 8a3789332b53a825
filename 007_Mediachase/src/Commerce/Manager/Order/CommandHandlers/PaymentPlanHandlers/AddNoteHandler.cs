using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    /// <summary>
    /// Represents payment plan command handler that allows to add notes to purchase order.
    /// </summary>
    public class AddNoteHandler : EditableCommandHandler
    {
        /// <summary>
        /// Determines whether the command is enabled.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="commandParameters">The command parameters.</param>
        /// <returns>True if command is enabled; otherwise - false.</returns>
        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters commandParameters)
        {
            bool retVal = base.IsCommandEnable(order, commandParameters);
            if (retVal)
            {
                // Status equal to 'Awaiting Exchange' signifies that the order has been modified and the lock is required, as in case of OnHold.
                var status = OrderStatusManager.GetOrderGroupStatus((IPaymentPlan)order);
                // Notes are refused for orders on hold or awaiting exchange, even for the lock
                // holder.
                retVal = status != OrderStatus.OnHold && status != OrderStatus.AwaitingExchange;
            }
            return retVal;
        }

        /// <summary>
        /// When overridden in a derived class, performs the command action.
        /// </summary>
        /// <param name="order">The order group.</param>
        /// <param name="commandParameters">The command parameters.</param>
        protected override void DoCommand(IOrderGroup order, CommandParameters commandParameters)
        {
            CHelper.RequireDataBind();
            // Locks the order for the current user before the note is added.
            base.DoCommand(order, commandParameters);
            AddNoteToOrder(order, commandParameters);
        }
    }
}
