/*
 * Takes the shipments selected in a list view off their pick lists. Inheriting
 * ShipmentPickPackHandler gives an enable check that is always true and the GetSelectedShipments
 * parser, which groups the selected shipments by purchase order. Each shipment is removed from its
 * pick list, noted and saved unless another user holds its order in edit mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Commerce.Order;
using EPiServer.Core;
using EPiServer.Security;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps.Order.CommandHandlers;
using Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.OrderGroupHandlers;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Shared;
using Mediachase.Commerce.Orders.Search;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
    /// <summary>
    /// Represents purchase order command handler that changes shipment status from Picked to Released.
    /// </summary>
    public class ShipmentBackToReleaseHandler : ShipmentPickPackHandler
    {
        /// <summary>
        /// When overridden in a derived class, performs the command action.
        /// </summary>
        /// <param name="order">The order group.</param>
        /// <param name="cp">The command parameters.</param>
        protected override void DoCommand(IOrderGroup order, CommandParameters cp)
        {
            string[] shipmentKeys = CommandHandlerHelper.GetCalretecListViewSelectedItems(cp, CommandManager).ToArray();
            Dictionary<IPurchaseOrder, IEnumerable<IShipment>> purchases = GetSelectedShipments(shipmentKeys);

            foreach (IPurchaseOrder purchaseOrder in purchases.Keys)
            {
                foreach (IShipment shipment in purchases[purchaseOrder])
                {
                    Guid? editorContactId;
                    // A locked order is skipped shipment by shipment; a lock with no editor id
                    // also compares unequal to the current contact and is skipped.
                    if (Apps_Code.Order.OrderHelper.IsPurchaseOrderInEditMode(purchaseOrder.OrderLink.OrderGroupId, out editorContactId) &&
                        editorContactId != PrincipalInfo.CurrentPrincipal.GetContactId())
                    {
                        continue;
                    }

                    ShipmentProcessor.RemoveShipmentFromPicklist(purchaseOrder, shipment);
                    // The note names Released directly instead of reading the shipment's status
                    // after removal.
                    AddNoteToOrder(purchaseOrder, "OrderNote_ChangeShipmentStatusPattern", shipment.ShipmentId.ToString(), OrderShipmentStatus.Released.ToString());
					// Saving happens per shipment, so an order with two selected shipments is
					// saved twice.
					this.SavePurchaseOrderChanges(purchaseOrder);
				}
			}
        }
    }
}
