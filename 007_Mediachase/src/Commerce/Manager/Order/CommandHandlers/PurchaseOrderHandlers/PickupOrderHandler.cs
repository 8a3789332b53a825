/*
 * Completes one shipment that uses a handoff shipping method. IsCommandEnable applies the
 * inherited edit-mode lock, resolves the shipment from the command parameters or query string, and
 * checks its state, payment and, while it awaits inventory, stock per line. DoCommand resolves the
 * same shipment, completes it, writes a status note and saves the order.
 */
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using System.Linq;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Ibn.Web.UI;
namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
    /// <summary>
    /// Represents purchase order command handler that changes shipment status to Picked.
    /// </summary>
    public class PickupOrderHandler : TransactionCommandHandler
    {
        /// <summary>
        /// Determines whether the command is enabled.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="cp">The command parameters</param>
        /// <returns>True if command is enabled; otherwise - false.</returns>
        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
        {
            // The base check disables the command while anyone has the order in edit mode.
            if (!base.IsCommandEnable(order, cp))
            {
                return false;
            }
            IPurchaseOrder purchaseOrder = (IPurchaseOrder)order;
            IShipment shipment = GetShipmentFromCommandParameters(purchaseOrder, cp);
            // A missing shipment, an empty method name or a non-handoff method all reach the final
            // false.
            if (shipment != null && !string.IsNullOrEmpty(shipment.ShippingMethodName) && ShippingManager.IsHandoffShippingMethod(shipment.ShippingMethodName))
            {
                // Any one of the three shipment states is enough, but an unpaid order stays
                // disabled whatever the shipment state.
                var check = (purchaseOrder.CanReleaseShipment(shipment) || shipment.CanBePacked() || purchaseOrder.CanCompleteShipment(shipment))
                           && purchaseOrder.IsPaid();
                if (shipment.OrderShipmentStatus == Mediachase.Commerce.Orders.OrderShipmentStatus.AwaitingInventory)
                {
                    // Only shipments awaiting inventory need the stock check, and All is true for
                    // a shipment with no line items.
                    check = check && shipment.LineItems.All(x => this.CheckLineQtyAvailToReleaseInSpecifiedShipment(x, shipment));
                }
                return check;
            }
            return false;
        }

        /// <summary>
        /// When overridden in a derived class, performs the command action.
        /// </summary>
        /// <param name="order">The order group.</param>
        /// <param name="cp">The command parameters.</param>
        protected override void DoCommand(IOrderGroup order, CommandParameters cp)
        {
            CHelper.RequireDataBind();
            IPurchaseOrder purchaseOrder = (IPurchaseOrder)order;
            if (purchaseOrder.GetFirstShipment() == null)
            {
                CommandHandlerHelper.ShowInfoMessage(Resources.OrderStrings.Order_PurchaseOrder_PaymentLess, CommandManager);
                return;
            }
            IShipment shipment = GetShipmentFromCommandParameters(purchaseOrder, cp);
            if (shipment == null)
            {
                return;
            }
            // The note is written after completion, so it records the status the processor left on
            // the shipment.
            ShipmentProcessor.CompleteShipment(purchaseOrder, shipment);
            AddNoteToOrder(purchaseOrder, "OrderNote_ChangeShipmentStatusPattern", shipment.ShipmentId.ToString(), shipment.OrderShipmentStatus.ToString());
			this.SavePurchaseOrderChanges(purchaseOrder);

		}
    }
}
