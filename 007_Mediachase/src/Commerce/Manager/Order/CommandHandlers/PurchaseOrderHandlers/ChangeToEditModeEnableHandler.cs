using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	/// <summary>
	/// Provides the ability to validate whether the order can be switched to edit mode.
	/// </summary>
	public class ChangeToEditModeEnableHandler : EditableCommandHandler
	{
		/// <summary>
		/// Determines whether the specificated order group is allowed to modify.
		/// </summary>
		/// <param name="order">The order.</param>
		/// <param name="cp">The command parameters.</param>
		/// <returns>true if the current user can switch the order to edit mode; otherwise false.</returns>
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
            // The edit lock must allow the command; a supplied shipment must also be in an
            // editable status.
            bool result = base.IsCommandEnable(order, cp);

            if (result)
            {
                IShipment shipment = GetShipmentFromCommandParameters((IPurchaseOrder)order, cp);
                if (shipment != null)
                {
                    result = shipment.OrderShipmentStatus.IsEditable();
                }
            }

            return result;
		}
	}
}
