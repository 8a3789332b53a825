using System.Linq;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.OrderGroupHandlers;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
    /// <summary>
    /// Provides a base functionality for command handlers that work with purchase orders
    /// </summary>
    public abstract class PurchaseOrderCommandHandlerBase : OrderGroupCommandHandlerBase
    {
        /// <summary>
        /// When overridden in a derived class, gets the order group based on its identifier.
        /// </summary>
        /// <param name="orderGroupId">The order group identifier.</param>
        /// <returns>The <see cref="EPiServer.Commerce.Order.IOrderGroup"/> which has the specified identifier. If order with such id is not found null is returned.</returns>
        protected override IOrderGroup GetOrderGroup(int orderGroupId, System.Guid? customerId)
        {
            // The customer id is ignored; purchase orders are looked up by id alone.
            return OrderHelper.GetPurchaseOrderById(orderGroupId);
        }

        /// <summary>
        /// Saves the changes that were added to the purchase order.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order which is used to save changes made.</param>
        protected void SavePurchaseOrderChanges(IPurchaseOrder purchaseOrder)
        {
            // A null order is ignored, so callers need no check of their own.
            if (purchaseOrder != null)
            {
                OrderRepository.Service.Save(purchaseOrder);
            }
        }

        protected IShipment GetShipmentFromCommandParameters(IPurchaseOrder purchaseOrder, CommandParameters cp)
        {
            IShipment shipment = null;
            // The shipment id is taken from the first non-zero source: container id, then shipment
            // id parameter, then query string.
            int shipmentId = CommandHandlerHelper.GetValueFromCommandParameter<int>(cp, ContainerIdParameterKey, 0);
            if (shipmentId == 0)
            {
                shipmentId = CommandHandlerHelper.GetValueFromCommandParameter<int>(cp, ShipmentIdParameterKey, 0);
            }
            if (shipmentId == 0)
            {
                shipmentId = Mediachase.Web.Console.Common.ManagementHelper.GetIntFromQueryString(ShipmentIdParameterKey);
            }

            // Zero means no id was given, and the result stays null.
            if (shipmentId != 0)
            {
                shipment = purchaseOrder.GetFirstForm().Shipments.FirstOrDefault(x => x.ShipmentId == shipmentId);
            }
            return shipment;
        }

        protected ILineItem GetLineItemFromCommandParameters(IPurchaseOrder purchaseOrder, CommandParameters cp)
        {
            int lineItemId = CommandHandlerHelper.GetValueFromCommandParameter<int>(cp, LineItemIdParameterKey, 0);
            // A missing parameter gives 0, which normally matches no line item, so null comes
            // back.
            return purchaseOrder.GetAllLineItems().FirstOrDefault(l => l.LineItemId == lineItemId);
        }
    }
}
