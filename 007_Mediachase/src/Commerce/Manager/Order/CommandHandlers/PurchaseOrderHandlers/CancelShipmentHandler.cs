/*
 * Cancels one shipment of a purchase order, chosen through the command parameters, and cancels the
 * whole order once every shipment in its first form is cancelled. IsCommandEnable turns the
 * command on only when the base check passes, a shipment is found that is not already cancelled,
 * and the order's CanCancelShipment agrees. DoCommand cancels the shipment and adds a status note.
 * If all shipments are now cancelled, it also cancels the order and adds a second note. Then it
 * saves and removes the order from the context.
 */
using System;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.BusinessFoundation;
using Mediachase.Ibn.Web.UI;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using EPiServer.Commerce.Order;

using CommandHandlerHelper = Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common.CommandHandlerHelper;
using IOrderGroup = EPiServer.Commerce.Order.IOrderGroup;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	/// <summary>
	/// Provides the ability to cancel a shipment.
	/// </summary>
	public class CancelShipmentHandler : TransactionCommandHandler
	{
		/// <summary>
		/// Determines whether cancel shipment is valid in current order.
		/// </summary>
		/// <param name="order">The order.</param>
		/// <param name="cp">The command parameters.</param>
		/// <returns>true if the command is enable; otherwise false.</returns>
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			if (!base.IsCommandEnable(order, cp))
				return false;
			IPurchaseOrder po = (IPurchaseOrder)order;
			IShipment shipment = GetShipmentFromCommandParameters(po, cp);
			// A missing shipment or one already cancelled disables the command before the order is
			// asked.
			if (shipment == null || shipment.OrderShipmentStatus == OrderShipmentStatus.Cancelled)
			{
				return false;
			}

			return po.CanCancelShipment(shipment);
		}

		/// <summary>
		/// Does the cancel logic.
		/// </summary>
		/// <param name="order">The order.</param>
		/// <param name="cp">The command parameters.</param>
		protected override void DoCommand(IOrderGroup order, CommandParameters cp)
		{
			CHelper.RequireDataBind();

			IPurchaseOrder po = (IPurchaseOrder)order;
			IShipment shipment = GetShipmentFromCommandParameters(po, cp);

			if (shipment == null)
			{
				return;
			}

            ShipmentProcessor.CancelShipment(po, shipment);

			// The note records the shipment id and its status as read after cancelling.
			Apps.Order.CommandHandlers.OrderGroupHandlers.OrderGroupCommandHandlerBase.AddNoteToOrder(po, "OrderNote_ChangeShipmentStatusPattern", shipment.ShipmentId.ToString(), shipment.OrderShipmentStatus.ToString());

			// Starts true so the loop only has to find one shipment that is not cancelled; the
			// first such shipment sets it false and stops the loop.
			bool allShipmentCanceled = true;
			foreach (IShipment s in po.GetFirstForm().Shipments)
			{
				if (!s.OrderShipmentStatus.Equals(Mediachase.Commerce.Orders.OrderShipmentStatus.Cancelled))
				{
					allShipmentCanceled = false;
					break;
				}
			}

			if (allShipmentCanceled)
			{
                PurchaseOrderProcessor.CancelOrder(po);

                Apps.Order.CommandHandlers.OrderGroupHandlers.OrderGroupCommandHandlerBase.AddNoteToOrder(po, "OrderNote_ChangeOrderStatusPattern", po.OrderStatus.ToString());
			}

			SavePurchaseOrderChanges(po);
			// Done after the save, whether or not the whole order was cancelled.
			OrderHelper.RemoveOrderGroupFromContext(po.OrderLink.OrderGroupId);
		}
	}
}
