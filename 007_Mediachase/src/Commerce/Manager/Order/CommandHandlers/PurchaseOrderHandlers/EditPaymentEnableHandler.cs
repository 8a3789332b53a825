/*
 * Enables payment editing only when the base editable check passes and the order group's status,
 * as reported by OrderStatusManager, is not OnHold; the status check is skipped when the base
 * check already refuses.
 */
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	public class EditPaymentEnableHandler : EditableCommandHandler
	{
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			bool result = base.IsCommandEnable(order, cp);
			if (result)
			{
				result = (OrderStatusManager.GetOrderGroupStatus(order) != OrderStatus.OnHold);
			}
			return result;
		}
	}
}
