using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
    /// <summary>
    /// Represents a command that edits general information about the order
    /// </summary>
    public class QuickEditOrderInfoHandler : EditableCommandHandler
    {
        /// <summary>
        /// Determines whether the command is enabled.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="cp">The command parameters</param>
        /// <returns>True if command is enabled; otherwise - false.</returns>
        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
        {
            // Quick edit is offered only to the lock holder or when unlocked, and only for
            // in-progress, awaiting-exchange or partially shipped orders.
            return base.IsCommandEnable(order, cp) && (order.OrderStatus == OrderStatus.InProgress || order.OrderStatus == OrderStatus.AwaitingExchange || OrderStatus.PartiallyShipped == order.OrderStatus);
        }
    }
}
