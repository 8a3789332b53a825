using System.Linq;
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Orders.Managers;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	/// <summary>
	/// Provides the ability to validate the successor of Create Return Shipment command.
	/// </summary>
	public class CreateReturnShipmentHandler : EditableCommandHandler
	{	
		/// <summary>
		/// Determines whether create return shipment command is enable.
		/// </summary>
		/// <param name="order">The order.</param>
		/// <param name="cp">The command parameters.</param>
		/// <returns>true if the command is enable; otherwise false.</returns>
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			if (!base.IsCommandEnable(order, cp))
				return false;

            IPurchaseOrder purchaseOrder = (IPurchaseOrder)order;
			IShipment shipment = GetShipmentFromCommandParameters(purchaseOrder, cp);

			if (shipment == null)
				return false;

            // Disabled when every line item code in the shipment has already been returned and
            // fulfilled, leaving nothing to return.
            var shipmentLineItemCodes = shipment.LineItems.Select(li => li.Code);
            var fulfilledReturnItemCodes = PurchaseOrderManager.GetFulfilledReturnItemCodes(purchaseOrder, shipment);
            if (!shipmentLineItemCodes.Except(fulfilledReturnItemCodes).Any())
            {
                return false;
            }

            return purchaseOrder.CanReturnShipment(shipment);
		}
	}
}
