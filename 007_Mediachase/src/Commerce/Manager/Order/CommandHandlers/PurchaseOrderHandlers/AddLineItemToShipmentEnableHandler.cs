using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	/// <summary>
	/// Provides the ability to validate the sucessor of add line items to shipment command.
	/// </summary>
	public class AddLineItemToShipmentEnableHandler : EditableCommandHandler
	{
		/// <summary>
		/// Determines whether add line items to shipment command is enable.
		/// </summary>
		/// <param name="order">The order.</param>
		/// <param name="cp">The command parameters.</param>
		/// <returns>true if the command is enable; otherwise false.</returns>
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
            // The edit-lock check runs first; the shipment status is only consulted when the lock
            // allows the command.
            bool result = base.IsCommandEnable(order, cp);
			
			if (result)
			{
                IShipment shipment = GetShipmentFromCommandParameters((IPurchaseOrder)order, cp);
				// With no shipment in the command parameters the result from the lock check
				// stands.
				if (shipment != null)
				{
					result = shipment.OrderShipmentStatus.IsEditable();
				}
			}

			return result;
		}
	}
}
