/*
 * Cancels a return form that can be cancelled. It calls the return service, notes the id and
 * resulting status of the form on the parent purchase order and saves that order.
 */
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.OrderGroupHandlers;
using Mediachase.Commerce.Manager.Order.CommandHandlers.ReturnFormHandlers.Strategy;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.ReturnFormHandlers
{
	public class CancelReturnFormHandler : TransactionCommandHandler
	{
		protected override bool IsReturnCommandEnable(OrderForm returnForm, CommandParameters cp)
		{
			// Both the base checks and IsCancellable must pass.
			return base.IsReturnCommandEnable(returnForm, cp) && returnForm.IsCancellable();
		}

		protected override void DoReturnCommand(OrderForm returnForm, CommandParameters cp)
		{
			Mediachase.Ibn.Web.UI.CHelper.RequireDataBind();
			ReturnOrderService.Service.CancelReturn(returnForm);
			// Parent is cast to the concrete PurchaseOrder type, which throws if it is any other
			// order group.
			var purchaseOrder = (PurchaseOrder)returnForm.Parent;
			OrderGroupCommandHandlerBase.AddNoteToOrder(purchaseOrder, "OrderNote_ChangeReturnStatusPattern", new[] { returnForm.OrderFormId.ToString(), returnForm.Status });
			SavePurchaseOrderChanges(purchaseOrder);
		}
	}
}
