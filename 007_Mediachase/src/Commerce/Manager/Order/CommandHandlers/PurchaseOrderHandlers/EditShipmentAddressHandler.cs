/*
 * Replaces the shipping address of one shipment on a purchase order. IsCommandEnable limits the
 * command to shipments whose status allows address edits, and DoCommand requires the AddressName
 * argument. EditShipmentAddress then applies the new address, refreshes the line items' warehouse
 * codes and recalculates the order.
 */
using System;
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.OrderGroupHandlers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	public class EditShipmentAddressHandler : EditableCommandHandler
	{
		/// <summary>
		/// If the shipment named by the parameters cannot be found, the base result stands
		/// unchanged.
		/// </summary>
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			bool result = base.IsCommandEnable(order, cp);
			if (result)
			{
				IShipment shipment = GetShipmentFromCommandParameters((IPurchaseOrder)order, cp);
				if (shipment != null)
				{
					result = shipment.OrderShipmentStatus.IsAddressEditable();
				}
			}
			return result;
		}

		protected override void DoCommand(IOrderGroup order, CommandParameters cp)
		{
			base.DoCommand(order, cp);
			// This check runs after base.DoCommand, so the base step has already run by the time a
			// missing AddressName throws.
			if (!cp.CommandArguments.ContainsKey(AddressNameParameterKey))
			{
				throw new ArgumentException(@"Missing ""AddressName"" command argument for EditShipmentAddressHandler");
			};

			CHelper.RequireDataBind();
			EditShipmentAddress(order, cp);
		}

		protected void EditShipmentAddress(IOrderGroup order, CommandParameters cp)
		{
			var purchaseOrder = (PurchaseOrder)order;
			IShipment shipment = GetShipmentFromCommandParameters(purchaseOrder, cp);
			if (shipment == null)
			{
				return;
			}

			string editedAddressName = CommandHandlerHelper.GetValueFromCommandParameter<string>(cp, AddressNameParameterKey, string.Empty);
			// Only the concrete Shipment type has its stored address id cleared before the edited
			// address is applied; other IShipment implementations go straight to the update.
			var realShipment = shipment as Shipment;
			if (realShipment != null)
			{
				realShipment.ShippingAddressId = null;
			}
			UpdateShippingAddress(purchaseOrder, shipment, editedAddressName);

			OrderGroupCommandHandlerBase.UpdateShipmentLineItemsWarehouseCode(shipment);

			OrderStatusManager.RecalculatePurchaseOrder(purchaseOrder);
		}
	}
}
