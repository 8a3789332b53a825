/*
 * Changes the shipping method of one shipment on a purchase order and recalculates the order
 * afterwards.
 */
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	public class EditShipmentMethodHandler : EditableCommandHandler
	{
		public const string ShippingMethodIdParameterKey = "ShippingMethodId";

		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			bool result = base.IsCommandEnable(order, cp);
			if (result)
			{
				IShipment shipment = GetShipmentFromCommandParameters((IPurchaseOrder)order, cp);
				if (shipment != null)
				{
					// Shipped, Cancelled and OnHold shipments cannot change method; if no shipment
					// is resolved, the base result stands.
					result = (shipment.OrderShipmentStatus != OrderShipmentStatus.Shipped
							  && shipment.OrderShipmentStatus != OrderShipmentStatus.Cancelled
							  && shipment.OrderShipmentStatus != OrderShipmentStatus.OnHold);
				}
			}
			return result;
		}

		protected override void DoCommand(IOrderGroup order, CommandParameters cp)
		{
			CHelper.RequireDataBind();
			// The cast to the concrete PurchaseOrder is made before the base step and is what
			// RecalculatePurchaseOrder receives.
			PurchaseOrder purchaseOrder = (PurchaseOrder)order;
			base.DoCommand(order, cp);
			IShipment shipment = GetShipmentFromCommandParameters(purchaseOrder, cp);
			if (shipment == null)
			{
				return;
			}
			// A missing ShippingMethodId argument sets Guid.Empty on the shipment.
			shipment.ShippingMethodId = CommandHandlerHelper.GetValueFromCommandParameter(cp, ShippingMethodIdParameterKey, System.Guid.Empty);

			// Recalculation runs only when a shipment was found and updated.
			OrderStatusManager.RecalculatePurchaseOrder(purchaseOrder);
		}
	}
}
