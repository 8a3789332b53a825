/*
 * Moves some quantity of one line item from its shipment into either a newly created shipment or
 * another existing one in the payment plan. IsCommandEnable adds two checks to the edit lock: the
 * shipment's status and a rule against emptying a shipment. DoCommand takes the lock and releases
 * inventory reservations on both shipments. It then moves the quantity, writes notes, adjusts
 * inventory, applies the shipping charge choices, drops a shared manual discount and recalculates.
 * The injected services are static and shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.OrderGroupHandlers;
using Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    public class MoveShipmentLineItemHandler : EditableCommandHandler
    {
        #region Fields

        /// <summary>
        /// Each service is resolved through the service locator when Service is read, and the
        /// fields hold no per-request state.
        /// </summary>
        private static readonly Injected<IOrderGroupFactory> _orderGroupFactory;

        private static readonly Injected<IInventoryProcessor> _inventoryProcessor;

        private static readonly Injected<EPiServer.Commerce.Internal.InventoryRequester> _inventoryRequester;

        #endregion

        #region Parameters Keys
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
        private const string _OrderAddressPrefix = "OA";
        private const string _CustomerAddressPrefix = "CA";
        #endregion

        #region CommandHandler

        protected override bool IsCommandEnable(EPiServer.Commerce.Order.IOrderGroup order, CommandParameters cp)
        {
            bool result = base.IsCommandEnable(order, cp);
            if (!result)
            {
                return false;
            }
            var shipment = GetShipmentFromCommandParameters((EPiServer.Commerce.Order.IPaymentPlan)order, cp);
            if (shipment != null)
            {
                result = true;

                //Edit only In Progress purchase order
                if (!shipment.OrderShipmentStatus.IsEditable())
                {
                    return false;
                }

                // Last line item with quantity amount 1 can not be moved
                if (shipment.LineItems.Count() == 1 && shipment.LineItems.First().Quantity == 1M)
                {
                    // A shipment whose only line item has quantity 1 cannot give any quantity away
                    // without becoming empty. A single line with quantity 2 can still move 1.
                    return false;
                }
            }

            return result;
        }

        protected override void DoCommand(IOrderGroup order, CommandParameters cp)
        {
            Mediachase.Ibn.Web.UI.CHelper.RequireDataBind();
            var po = (EPiServer.Commerce.Order.IPaymentPlan)order;
            base.DoCommand(po, cp);
            // The line item and source shipment ids come from the query string, not from the
            // command parameters, unlike the destination settings read below.
            int lineItemId = ManagementHelper.GetIntFromQueryString(_lineItemIdParameterKey);
            int shipmentId = ManagementHelper.GetIntFromQueryString(ContainerIdParameterKey);
            var form = order.GetFirstForm();
            var lineItem = form.GetAllLineItems().FirstOrDefault(l => l.LineItemId == lineItemId);
            var oldShipment = form.Shipments.FirstOrDefault(x => x.ShipmentId == shipmentId);

            //Move to new
            bool newShipment = CommandHandlerHelper.GetValueFromCommandParameter(cp, _newShipmentParameterKey, true);
            Guid shippingMethodId = CommandHandlerHelper.GetValueFromCommandParameter(cp, _shippingMethodIdParameterKey, Guid.Empty);
            string shippingMethodName = CommandHandlerHelper.GetValueFromCommandParameter(cp, _shippingMethodNameParameterKey, string.Empty);
            string shippingAddressId = CommandHandlerHelper.GetValueFromCommandParameter(cp, _shippingAddressIdParameterKey, string.Empty);
            // A quantity of 0, which is also the fallback when the parameter is absent, skips the
            // whole move.
            decimal quantity = CommandHandlerHelper.GetValueFromCommandParameter(cp, _quantityParameterKey, 0M);
            int existingShipmentId = CommandHandlerHelper.GetValueFromCommandParameter(cp, _existingShipmentIdIdParameterKey, 0);
            bool chargeFromShipment = CommandHandlerHelper.GetValueFromCommandParameter(cp, _chargeForFromShipmentParameterKey, false);
            bool chargeToShipment = CommandHandlerHelper.GetValueFromCommandParameter(cp, _chargeForToShipmentParameterKey, false);

            if (lineItem != null && oldShipment != null && quantity > 0M)
            {
                IShipment newShipmentNew = null;
                // newShipment defaults to true when its parameter is absent. A new shipment gets
                // the chosen method and an address built from the selected base address id, and it
                // is added to the first form before any quantity moves into it.
                if (newShipment)
                {
                    newShipmentNew = po.CreateShipment();
                    newShipmentNew.ShippingMethodId = shippingMethodId;

                    var orderAddress = _orderGroupFactory.Service.CreateOrderAddress(po);
                    orderAddress.Id = OrderHelper.CreateShippingAddressByBaseAddressId((Mediachase.Commerce.Orders.OrderGroup)po, shippingAddressId);
                    newShipmentNew.ShippingAddress = orderAddress;

                    form.Shipments.Add(newShipmentNew);
                }
                else
                {
                    // If no shipment has the given id, the result is null and everything below is
                    // skipped.
                    newShipmentNew = form.Shipments.FirstOrDefault(x => x.ShipmentId == existingShipmentId);
                }
                if (newShipmentNew != null)
                {
                    // Reservations on both shipments are cancelled before the move, so the
                    // inventory adjustment after it works against the new quantities on each side.
                    _inventoryRequester.Service.CancelReservedQuantityForShipment((IShipmentInventory)oldShipment);
                    _inventoryRequester.Service.CancelReservedQuantityForShipment((IShipmentInventory)newShipmentNew);

                    OrderHelper.MoveLineItemToShipment(po, lineItem, oldShipment, newShipmentNew, quantity);
                    WriteMovedLineItemNotes(po, newShipmentNew);

                    var validationIssues = new Dictionary<ILineItem, IList<EPiServer.Commerce.Order.ValidationIssue>>();

                    // Each shipment is adjusted separately. Issues from both are collected into
                    // one dictionary keyed by line item and shown as a single comma-separated
                    // status message.
                    _inventoryProcessor.Service.AdjustInventoryOrRemoveLineItem(oldShipment, po.OrderStatus,
                        (item, issue) => OrderHelper.AddValidationIssues(validationIssues, item, issue));
                    _inventoryProcessor.Service.AdjustInventoryOrRemoveLineItem(newShipmentNew, po.OrderStatus,
                        (item, issue) => OrderHelper.AddValidationIssues(validationIssues, item, issue));

                    if (validationIssues.Any())
                    {
                        IEnumerable<string> messages = OrderHelper.GetValidationMessages(validationIssues);
                        CommandHandlerHelper.ShowStatusMessage(String.Join(", ", messages), this.CommandManager);
                    }

                    // Unless a charge is requested for a side, that shipment is flagged so
                    // shipping rate calculation skips it during the recalculation below.
                    if (!chargeFromShipment)
                        oldShipment.AddSkipCalculatingShippingRateFlag();

                    if (!chargeToShipment)
                        newShipmentNew.AddSkipCalculatingShippingRateFlag();

                    var firstForm = order.GetFirstForm();

                    // Write warning info message if manual discount is applied and item is moved in separate shipment
                    var manualDiscount = OrderHelper.GetManualDiscount(firstForm, lineItem.Code);
                    // A count above 1 means the code sits in more than one line item; for example,
                    // one line in each of two shipments gives 2. The manual discount is then
                    // removed from the form's promotions.
                    var hasMultipleShipments = Enumerable.Count(order.GetAllLineItems(), li => li.Code == lineItem.Code) > 1;
                    if (manualDiscount != null && hasMultipleShipments)
                    {
                        firstForm.Promotions.Remove(manualDiscount);
                        CommandHandlerHelper.ShowInfoMessage("Manual discount for line item '" + lineItem.Code + "' will be removed in both source and destination shipments.", this.CommandManager);
                    }

                    // Recalculation runs last, so it sees the moved quantities, the skip flags and
                    // the removed discount.
                    OrderStatusManager.RecalculatePurchaseOrder((Mediachase.Commerce.Orders.PaymentPlan)po);
                }
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Adds one order note per line item currently in the destination shipment, not only the
        /// moved one. Each note uses the item's quantity, its display name and the shipment's
        /// one-based position in the first form.
        /// </summary>
        private static void WriteMovedLineItemNotes(IPaymentPlan paymentPlan, IShipment shipment)
        {
            var shipments = paymentPlan.GetFirstForm().Shipments.ToList();

            // IndexOf is zero-based, so the first shipment is reported as 1 below. A shipment not
            // in the first form gives -1 and is reported as 0.
            int shippingIndex = shipments.IndexOf(shipment);
            var template = "OrderNote_MoveLineItemPattern";

            foreach (var lineItem in shipment.LineItems)
            {
                // F2 gives two decimals in the current culture; for example, 3 becomes 3.00.
                var quantity = lineItem.Quantity.ToString("F2");
                OrderGroupCommandHandlerBase.AddNoteToOrder(paymentPlan, 
                    template, new[] { quantity, lineItem.DisplayName, (shippingIndex + 1).ToString() });
            }
        }
        #endregion
    }
}
