/*
 * Releases one shipment that does not use a handoff method or address. IsCommandEnable needs the
 * order out of edit mode, a named method and an address, release eligibility, full payment, and
 * either assigned inventory or enough stock for every line. DoCommand releases the shipment,
 * reports lines that could only be partly covered, writes a status note, saves and removes the
 * order group from the context.
 */
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using EPiServer.Commerce.Order;
using System;
using System.Linq;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Ibn.Web.UI;
namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
    /// <summary>
    /// Represents purchase order command handler that changes shipment status to Released.
    /// </summary>
    public class ReleaseShipmentHandler : TransactionCommandHandler
    {
        /// <summary>
        /// Determines whether the command is enabled.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="cp">The command parameters</param>
        /// <returns>True if command is enabled; otherwise - false.</returns>
        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
        {
            if (!base.IsCommandEnable(order, cp))
            {
                return false;
            }
            bool isEnabled = false;
            IPurchaseOrder purchaseOrder = (IPurchaseOrder)order;
            IShipment shipment = GetShipmentFromCommandParameters(purchaseOrder, cp);

            // The null-conditional turns a missing shipment into a null name, so it leaves
            // isEnabled false, as does a shipment without an address.
            if (!String.IsNullOrEmpty(shipment?.ShippingMethodName) && shipment.ShippingAddress != null)
            {
                isEnabled = !ShippingManager.IsHandoffShippingMethod(shipment.ShippingMethodName) && !ShippingManager.AddressIsHandoffLocation(shipment.ShippingAddress.Id)
                           && purchaseOrder.CanReleaseShipment(shipment) && purchaseOrder.IsPaid();
                if (isEnabled)
                {
                    // A shipment already in InventoryAssigned skips the per-line stock check; any
                    // other status needs every line item to pass it.
                    isEnabled = shipment.OrderShipmentStatus == Mediachase.Commerce.Orders.OrderShipmentStatus.InventoryAssigned
                                || shipment.LineItems.All(x => this.CheckLineQtyAvailToReleaseInSpecifiedShipment(x, shipment));
                }
            }
            return isEnabled;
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

            EPiServer.Commerce.Order.OrderProcessingResult result = ShipmentProcessor.ReleaseShipment(purchaseOrder, shipment);
            // Result holds an entry per line item the release could not fully cover; when it is
            // empty no message is shown.
            if (result.Result.Any())
            {
                // Quantities use F0, so 3.0 in stock and 2.0 backordered read "only 3 can be
                // shipped 2 backordered"; entries are joined with HTML line breaks.
                var issues =
                    result.Result.Select(
                        x =>
                            x.Key.DisplayName + " only " + ((x.Key as ILineItemInventory).InStockQuantity).ToString("F0") +
                            " can be shipped " +
                            ((x.Key as ILineItemInventory).BackorderQuantity).ToString("F0") + " backordered");
               
                CommandHandlerHelper.ShowStatusMessage(string.Join("<br/>", issues), CommandManager);
            }
            // The note is written even when issues were reported, and reads the status after the
            // release.
            AddNoteToOrder(purchaseOrder, "OrderNote_ChangeShipmentStatusPattern", shipment.ShipmentId.ToString(), shipment.OrderShipmentStatus.ToString());
			this.SavePurchaseOrderChanges(purchaseOrder);

            // Runs only after the save; the other shipment handlers here do not remove the order
            // from the context.
            Apps_Code.Order.OrderHelper.RemoveOrderGroupFromContext(purchaseOrder.OrderLink.OrderGroupId);
		}
    }
}
