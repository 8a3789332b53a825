/*
 * Records that the items of a return form have been received. The command is enabled only while
 * the form awaits stock return. Running it acknowledges the receipt, adds a status-change note to
 * the parent purchase order and saves that order.
 */
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.OrderGroupHandlers;
using Mediachase.Commerce.Manager.Order.CommandHandlers.ReturnFormHandlers.Strategy;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.ReturnFormHandlers
{
	public class AcknowledgeReceiptItemsReturnFormHandler : TransactionCommandHandler
	{
		protected override bool IsReturnCommandEnable(OrderForm returnForm, CommandParameters cp)
		{
			return base.IsReturnCommandEnable(returnForm, cp) && returnForm.IsAwaitingStockReturn();
		}

		protected override void DoReturnCommand(OrderForm returnForm, CommandParameters cp)
		{
			// Rebinding is requested first, so the page refreshes whatever the following calls
			// change.
			Mediachase.Ibn.Web.UI.CHelper.RequireDataBind();
			ReturnOrderService.Service.AcknowledgeReceiptOfItems(returnForm);
			var purchaseOrder = (IPurchaseOrder)returnForm.Parent;
			// The note pattern receives the form id and the status read after the acknowledgement,
			// so it records the new status.
			OrderGroupCommandHandlerBase.AddNoteToOrder(purchaseOrder, "OrderNote_ChangeReturnStatusPattern", new[] { returnForm.OrderFormId.ToString(), returnForm.Status });
			SavePurchaseOrderChanges(purchaseOrder);
		}
	}
}
