using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Ibn.Web.UI;

using CommandHandlerHelper = Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common.CommandHandlerHelper;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	/// <summary>
	/// Provides ability to cancel purchase order.
	/// </summary>
	public class CancelPurchaseOrderHandler : TransactionCommandHandler
	{
		/// <summary>
		/// Determines whether this handler can cancel a specified order.
		/// </summary>
		/// <param name="order">The order.</param>
		/// <param name="cp">The command parameters.</param>
		/// <returns>true if the command is enabled; otherwise false.</returns>
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			// Refused while anyone holds the edit lock, and also when the order itself reports
			// that it cannot be cancelled.
			return base.IsCommandEnable(order, cp) && ((IPurchaseOrder)order).CanBeCancelled();
		}

		/// <summary>
		/// Does the command.
		/// </summary>
		/// <param name="order">The order.</param>
		/// <param name="cp">The command parameters.</param>
		protected override void DoCommand(IOrderGroup order, CommandParameters cp)
		{
			CHelper.RequireDataBind();
            IPurchaseOrder purchaseOrder = (IPurchaseOrder)order;
            PurchaseOrderProcessor.CancelOrder(purchaseOrder);
            // The note records the status the order has after cancelling, so it must come after
            // CancelOrder.
            Apps.Order.CommandHandlers.OrderGroupHandlers.OrderGroupCommandHandlerBase.AddNoteToOrder(purchaseOrder, "OrderNote_ChangeOrderStatusPattern", purchaseOrder.OrderStatus.ToString());
            // Changes are saved only after both the cancellation and the note are applied.
            SavePurchaseOrderChanges(purchaseOrder);
		}
	}
}
