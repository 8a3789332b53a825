using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	/// <summary>
	/// Provides the ability to validate whether the specified parameter is valid for creating new payment.
	/// </summary>
	public class AddPaymentEnableHandler : EditableCommandHandler
	{
		/// <summary>
		/// Determines whether the specified parameter is valid for creating new payment.
		/// </summary>
		/// <param name="order">The purchase order.</param>
		/// <param name="cp">The command parameters.</param>
		/// <returns>true if  the specified parameter is wish; otherwise false.</returns>
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			if (!base.IsCommandEnable(order, cp))
				return false;

            IPurchaseOrder purchaseOrder = (IPurchaseOrder)order;

			// Payments cannot be added to orders that are on hold, completed or cancelled.
			if (purchaseOrder.OrderStatus == OrderStatus.OnHold ||
                purchaseOrder.OrderStatus == OrderStatus.Completed ||
                OrderStatus.Cancelled == purchaseOrder.OrderStatus)
			{
				return false;
			}

            // Enabled only while part of the total is still uncovered; for example, a total of 100
            // with 60 authorized and 40 captured leaves nothing to pay, so the command is
            // disabled.
            return purchaseOrder.GetTotal().Amount > purchaseOrder.GetFirstForm().AuthorizedPaymentTotal + purchaseOrder.GetFirstForm().CapturedPaymentTotal;
		}

		/// <summary>
		/// Does the check command.
		/// </summary>
		/// <param name="order">The order.</param>
		/// <param name="cp">The command parameters.</param>
		protected override void DoCommand(IOrderGroup order, CommandParameters cp)
		{
			CHelper.RequireDataBind();

            IPurchaseOrder purchaseOrder = (IPurchaseOrder)order;
			// The edit lock is taken even when no payment is supplied in the parameters.
			base.DoCommand(purchaseOrder, cp);

			Payment newPayment = CommandHandlerHelper.GetValueFromCommandParameter<Payment>(cp, "Payment", null);
			if (newPayment == null)
			{
				return;
			}

            purchaseOrder.GetFirstForm().Payments.Add(newPayment);

            // Recalculation follows the add so that the order totals and status reflect the new
            // payment.
            OrderStatusManager.RecalculatePurchaseOrder((PurchaseOrder)purchaseOrder);
		}
	}
}
