/*
 * Gates billing-address editing on a purchase order: beyond the base editable check, the order
 * must be InProgress, AwaitingExchange or PartiallyShipped, and every other status disables the
 * command.
 */
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	public class EditBillingAddressHandler : EditableCommandHandler
	{
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			if (!base.IsCommandEnable(order, cp))
			{
				return false;
			}

			return (order.OrderStatus == OrderStatus.InProgress || order.OrderStatus == OrderStatus.AwaitingExchange || OrderStatus.PartiallyShipped == order.OrderStatus);
		}
	}
}
