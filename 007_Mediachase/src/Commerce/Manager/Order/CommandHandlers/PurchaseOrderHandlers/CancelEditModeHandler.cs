/*
 * Runs when edit mode is cancelled and takes the purchase order out of edit mode by its order
 * group id, without calling base.DoCommand.
 */
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	public class CancelEditModeHandler : EditableCommandHandler
	{
		protected override void DoCommand(IOrderGroup order, CommandParameters cp)
		{
			CHelper.RequireDataBind();

            // Only the id is passed, not the order object.
            OrderHelper.ExitPurchaseOrderFromEditMode(order.OrderLink.OrderGroupId);
		}
	}
}
