/*
 * Moves part or all of a line item's quantity from one shipment to a new or existing shipment on
 * the same purchase order. The source shipment and line item ids come from the query string.
 * Destination, quantity, method, address, warehouse and charging choices come from command
 * arguments. The move releases reservations on both shipments, shifts the quantity, writes notes,
 * readjusts inventory while collecting validation issues, optionally skips shipping charges, drops
 * a shared manual discount and finally recalculates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Commerce.Internal;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.OrderGroupHandlers;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	public class MoveShipmentLineItemHandler : EditableCommandHandler
	{
		/// <summary>
		/// Static service handles shared by all instances and resolved through the service locator
		/// via their Service property.
		/// </summary>
		private static readonly Injected<IOrderGroupFactory> _orderGroupFactory;
		private static readonly Injected<IInventoryProcessor> _inventoryProcessor;
		private static readonly Injected<InventoryRequester> _inventoryRequester;

		private const string _shipmentIdParameterKey = "ShipmentId";
		private const string _lineItemIdParameterKey = "LineItemId";
		private const string _newShipmentParameterKey = "NewShipment";
		private const string _shippingMethodIdParameterKey = "ShippingMethodId";
		private const string _shippingMethodNameParameterKey = "ShippingMethodName";
		private const string _shippingAddressIdParameterKey = "ShippingAddressId";
		private const string _existingShipmentIdIdParameterKey = "ExistingShipmentId";
		private const string _quantityParameterKey = "Quantity";
		private const string _chargeForFromShipmentParameterKey = "ChargeForFromShipment";
		private const string _chargeForToShipmentParameterKey = "ChargeForToShipment";
		private const string _shipmentWarehouseCode = "ShipmentWarehouseCode";
		/// <summary>
		/// An empty warehouse code is used when the argument is absent.
		/// </summary>
		private const string _defaultShipmentWarehouseCode = "";

		/// <summary>
		/// Enabled only for shipments in InventoryAssigned or AwaitingInventory. A shipment whose
		/// sole line item has quantity 1 is refused, while one line item of quantity 3 passes. If
		/// no shipment is resolved, the base result stands.
		/// </summary>
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			var result = base.IsCommandEnable(order, cp);
			if (result == true)
			{
				var shipment = GetShipmentFromCommandParameters((IPurchaseOrder)order, cp);
				if (shipment != null)
				{
					result = true;
					if (shipment.OrderShipmentStatus != OrderShipmentStatus.InventoryAssigned
						&& shipment.OrderShipmentStatus != OrderShipmentStatus.AwaitingInventory)
					{
						return false;
					}

					if (shipment.LineItems.Count() == 1 && shipment.LineItems.First().Quantity == 1)
					{
						return false;
					}
				}
			}
			return result;
		}

		protected override void DoCommand(IOrderGroup order, CommandParameters cp)
		{
			CHelper.RequireDataBind();

			base.DoCommand(order, cp);

			// Source shipment and line item come from the query string, not from the command
			// arguments read later.
			var sourceShipmentId = ManagementHelper.GetIntFromQueryString(ContainerIdParameterKey);
			var lineItemToMove = ManagementHelper.GetIntFromQueryString(_lineItemIdParameterKey);

			MoveShipmentLineItem(order, cp, sourceShipmentId, lineItemToMove);
		}

		protected void MoveShipmentLineItem(IOrderGroup order, CommandParameters cp, int sourceShipmentId, int lineItemToMoveId)
		{
			var purchaseOrder = (IPurchaseOrder)order;

			ILineItem lineItem = purchaseOrder.GetAllLineItems().FirstOrDefault(item => item.LineItemId == lineItemToMoveId);
			IShipment sourceShipment =
				purchaseOrder.GetFirstForm().Shipments.FirstOrDefault(shipment => shipment.ShipmentId == sourceShipmentId);

			// Without arguments the move defaults to a new shipment, quantity zero and existing
			// shipment id 0.
			bool newShipment = CommandHandlerHelper.GetValueFromCommandParameter(cp, _newShipmentParameterKey, true);
			Guid shippingMethodId = CommandHandlerHelper.GetValueFromCommandParameter(cp, _shippingMethodIdParameterKey,
																						System.Guid.Empty);
			string shippingMethodName = CommandHandlerHelper.GetValueFromCommandParameter(cp, _shippingMethodNameParameterKey,
																						string.Empty);
			var editedAddressName = CommandHandlerHelper.GetValueFromCommandParameter(cp, _shippingAddressIdParameterKey,
																							string.Empty);
			decimal quantity = CommandHandlerHelper.GetValueFromCommandParameter(cp, _quantityParameterKey, decimal.Zero);
			int existingShipmentId = CommandHandlerHelper.GetValueFromCommandParameter(cp, _existingShipmentIdIdParameterKey, 0);
			bool chargeForFromShipment = CommandHandlerHelper.GetValueFromCommandParameter(cp, _chargeForFromShipmentParameterKey,
																							false);
			bool chargeForToShipment = CommandHandlerHelper.GetValueFromCommandParameter(cp, _chargeForToShipmentParameterKey,
																							false);
			string shipmentWarehouseCode = CommandHandlerHelper.GetValueFromCommandParameter(cp, _shipmentWarehouseCode,
                                                                            _defaultShipmentWarehouseCode);

			// A zero or negative quantity, an unknown line item or an unknown source shipment
			// makes the method do nothing.
			if (lineItem != null && sourceShipment != null && quantity > decimal.Zero)
			{
				IShipment shipment = null;
				if (newShipment)
				{
					// The new shipment gets the chosen method and an address created from the base
					// address name, and is added to the first form before the move.
					shipment = _orderGroupFactory.Service.CreateShipment(purchaseOrder);
					shipment.ShippingMethodId = shippingMethodId;
					IOrderAddress orderAddress = _orderGroupFactory.Service.CreateOrderAddress(purchaseOrder);
					orderAddress.Id = OrderHelper.CreateShippingAddressByBaseAddressId((OrderGroup)purchaseOrder,
																						editedAddressName);
					shipment.ShippingAddress = orderAddress;

					// The warehouse code is set only for a handoff shipping method, matched by
					// method name.
					if (ShippingManager.IsHandoffShippingMethod(shippingMethodName))
					{
						shipment.WarehouseCode = shipmentWarehouseCode;
					}

					purchaseOrder.GetFirstForm().Shipments.Add(shipment);
				}
				else
				{
					// An unknown existing shipment id leaves shipment null, so nothing below runs.
					shipment =
						purchaseOrder.GetFirstForm()
									.Shipments.FirstOrDefault(x => x.ShipmentId == existingShipmentId);
				}
				if (shipment != null)
				{
					// Reservations on both shipments are cancelled before the quantity moves, and
					// inventory is re-adjusted for both afterwards.
					_inventoryRequester.Service.CancelReservedQuantityForShipment((IShipmentInventory)sourceShipment);
					_inventoryRequester.Service.CancelReservedQuantityForShipment((IShipmentInventory)shipment);

					OrderHelper.MoveLineItemToShipment(purchaseOrder, lineItem, sourceShipment, shipment, quantity);

					WriteMovedLineItemNotes(purchaseOrder, shipment);

					var validationIssues = new Dictionary<ILineItem, IList<ValidationIssue>>();
					// Issues from both shipments go into one dictionary keyed by line item and are
					// shown together in a single status message.
					_inventoryProcessor.Service.AdjustInventoryOrRemoveLineItem(sourceShipment, order.OrderStatus,
					(item, issue) => OrderHelper.AddValidationIssues(validationIssues, item, issue));

					_inventoryProcessor.Service.AdjustInventoryOrRemoveLineItem(shipment, order.OrderStatus,
					(item, issue) => OrderHelper.AddValidationIssues(validationIssues, item, issue));

					//Display warning message if applicable
					if (validationIssues.Any())
					{
						var lineItemValidateMsg = OrderHelper.GetValidationMessages(validationIssues);

						CommandHandlerHelper.ShowStatusMessage(string.Join(", ", lineItemValidateMsg), CommandManager);
					}

					//Update shipping cost to zero 
					if (!chargeForFromShipment)
					{
						// Without the charge flag, each shipment is marked to skip shipping rate
						// calculation during the recalculation below.
						sourceShipment.AddSkipCalculatingShippingRateFlag();
					}
					if (!chargeForToShipment)
					{
						shipment.AddSkipCalculatingShippingRateFlag();
					}

					// line items
					var orderForm = order.GetFirstForm();
					var promoInfo = OrderHelper.GetManualDiscount(orderForm, lineItem.Code);
					// A manual discount is removed when its code spans more than one line item;
					// for example, if the code appears as line items in both source and
					// destination, the count is 2 and the discount is dropped.
					if (promoInfo != null && (from li in order.GetAllLineItems() where li.Code == lineItem.Code select li).Count() > 1)
					{
						//line items are in multiple shipments, should remove the discount
						orderForm.Promotions.Remove(promoInfo);
						CommandHandlerHelper.ShowInfoMessage("Manual discount for line item '" + lineItem.Code + "' will be removed in both source and destination shipments.", CommandManager);
					}

					// Recalculate order
					var parameters = new Dictionary<string, object>
					{
						{"ShouldIgnoreAdjustInventory", true}
					};
					// Inventory was already adjusted above, and ShouldIgnoreAdjustInventory is
					// passed as true to this recalculation.
					OrderStatusManager.RecalculatePurchaseOrder((PurchaseOrder)purchaseOrder, false, parameters);
				}
			}
		}

		/// <summary>
		/// Adds one note per line item in the destination shipment, not only the moved one. The
		/// shipment's position is written 1-based: the third shipment in the form has index 2 and
		/// the note shows "3", and a quantity of 2 is written as "2.00".
		/// </summary>
		private static void WriteMovedLineItemNotes(IPurchaseOrder purchaseOrder, IShipment shipment)
		{
			var shipmentIndex = purchaseOrder.GetFirstForm().Shipments.ToList().IndexOf(shipment);

			const string patternForNote = "OrderNote_MoveLineItemPattern";

			foreach (var shipmentLineItem in shipment.LineItems)
			{
				var strQuantity = shipmentLineItem.Quantity.ToString("F2");
				OrderGroupCommandHandlerBase.AddNoteToOrder(purchaseOrder, patternForNote, strQuantity, shipmentLineItem.DisplayName, (shipmentIndex + 1).ToString());
			}
		}
	}
}
