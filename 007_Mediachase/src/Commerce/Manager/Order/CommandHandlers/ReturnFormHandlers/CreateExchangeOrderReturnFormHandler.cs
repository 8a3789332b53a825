/*
 * Creates an exchange order from a return form whose state allows it. It builds the order from the
 * parent purchase order's first shipment and stores the new order's id on the return form. It then
 * saves both orders.
 */
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Order.CommandHandlers.ReturnFormHandlers.Strategy;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.ReturnFormHandlers
{
	public class CreateExchangeOrderReturnFormHandler : TransactionCommandHandler
	{
		protected override bool IsReturnCommandEnable(OrderForm returnForm, CommandParameters cp)
		{
			return base.IsReturnCommandEnable(returnForm, cp) && returnForm.CanCreateExchangeOrder();
		}

		protected override void DoReturnCommand(OrderForm returnForm, CommandParameters cp)
		{
			Mediachase.Ibn.Web.UI.CHelper.RequireDataBind();
			var purchaseOrder = (IPurchaseOrder)returnForm.Parent;
			// Only the first shipment of the purchase order is used to build the exchange order.
			var firstShipment = purchaseOrder.GetFirstShipment();
			var exchangeOrder = ReturnOrderService.Service.CreateExchangeOrder(purchaseOrder, firstShipment);
			// The exchange order is saved before the purchase order, so that the return keeps the id it is saved
			// under.
			returnForm.ExchangeOrderGroupId = OrderRepository.Service.Save(exchangeOrder).OrderGroupId;
			// Saving the purchase order persists the ExchangeOrderGroupId just set on its return
			// form.
			OrderRepository.Service.Save(purchaseOrder);
		}
	}
}
