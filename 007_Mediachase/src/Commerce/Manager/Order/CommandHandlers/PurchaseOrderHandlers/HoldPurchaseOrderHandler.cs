/*
 * Puts a purchase order on hold inside a transactional command: holding, adding a status note and
 * saving all run in one try block.
 */
using System;
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	public class HoldPurchaseOrderHandler : TransactionCommandHandler
	{
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			return base.IsCommandEnable(order, cp) && ((IPurchaseOrder)order).CanBePutOnHold();
		}

		protected override void DoCommand(IOrderGroup order, CommandParameters cp)
		{
			CHelper.RequireDataBind();
			var purchaseOrder = (IPurchaseOrder)order;
			try
			{
				PurchaseOrderProcessor.HoldOrder(purchaseOrder);

				// Add note that order was put on hold
				AddNoteToOrder(purchaseOrder, "OrderNote_ChangeOrderStatusPattern", new string[] { purchaseOrder.OrderStatus.ToString() });

				SavePurchaseOrderChanges(purchaseOrder);
			}
			catch (Exception ex)
			{
                // Any failure is reported as an error message, preferring the inner exception's
                // text, and the command returns without rethrowing.
                CHelper.RegisterErrorMessage(ex.InnerException == null ? ex.Message : ex.InnerException.Message);
				return;
			}
		}
	}
}
