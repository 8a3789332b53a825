using System;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using EPiServer.Commerce.Order;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
    /// <summary>
    /// Represents a command handler to change purchase order status from OnHold to the appropriate.
    /// </summary>
    public class ReleaseHoldPurchaseOrderHandler : TransactionCommandHandler
    {
        /// <summary>
        /// Determines whether the command is enabled.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="cp">The command parameters</param>
        /// <returns>True if command is enabled; otherwise - false.</returns>
        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
        {
            // Only orders on hold can be released, and only when no one has them in edit mode.
            return base.IsCommandEnable(order, cp) && order.OrderStatus == OrderStatus.OnHold;
        }

        /// <summary>
        /// When overridden in a derived class, performs the command action.
        /// </summary>
        /// <param name="order">The order group.</param>
        /// <param name="cp">The command parameters.</param>
        protected override void DoCommand(IOrderGroup order, CommandParameters cp)
        {
            CHelper.RequireDataBind();
            IPurchaseOrder purchaseOrder = (IPurchaseOrder)order;
            try
            {
                // The note reads the status after release, so it must follow this call.
                this.PurchaseOrderProcessor.ReleaseOrder(purchaseOrder);
                AddNoteToOrder(purchaseOrder, "OrderNote_ChangeOrderStatusPattern", purchaseOrder.OrderStatus.ToString());
				this.SavePurchaseOrderChanges(purchaseOrder);
			}
			catch (Exception exc)
            {
                // The inner exception's message is preferred when present, because the useful
                // cause is often wrapped; nothing is saved on failure.
                CHelper.RegisterErrorMessage(exc.InnerException == null ? exc.Message : exc.InnerException.Message);
            }
        }
    }
}
