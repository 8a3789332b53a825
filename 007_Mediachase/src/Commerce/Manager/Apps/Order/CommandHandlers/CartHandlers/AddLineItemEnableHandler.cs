/*
 * Cart command handler that is always enabled and does nothing when invoked. The base class still
 * resolves the cart from the query string and command arguments before either override runs, so
 * the command's availability is all this handler decides.
 */
using Mediachase.BusinessFoundation;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.OrderGroupHandlers;
using Mediachase.Commerce.Orders;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Orders.Managers;

namespace Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.CartHandlers
{
	public class AddLineItemEnableHandler : CartCommandHandlerBase
	{
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			return true;
		}

		protected override void DoCommand(IOrderGroup order, CommandParameters cp)
		{
		}
	}
}
