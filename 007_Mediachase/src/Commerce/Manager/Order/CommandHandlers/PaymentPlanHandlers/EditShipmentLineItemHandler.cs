/*
 * Edits the quantity and entry discount of one line item in a payment plan shipment from a
 * management command. IsCommandEnable gates the command on the base edit lock, the shipment's
 * editable status and the line item still having a catalog entry. DoCommand takes the lock through
 * the base class and then calls EditShipmentLineItem. That method writes only values that differ
 * and drops a manual discount shared by split copies of the item. It recalculates the plan only
 * when something changed and shows any resulting warnings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.BusinessFoundation;
using EPiServer.Commerce.Catalog.ContentTypes;
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using Mediachase.Ibn.Web.UI;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    public class EditShipmentLineItemHandler : EditableCommandHandler
    {
        #region Parameters Keys
        public const string QuantityParameterKey = "Quantity";
        public const string DiscountAmountParameterKey = "DiscountAmount";
        #endregion

        #region CommandHandler
        /// <summary>
        /// The checks run in order and stop at the first failure: edit lock, then shipment status,
        /// then catalog entry. A shipment or line item that cannot be resolved leaves the previous
        /// result unchanged rather than disabling the command.
        /// </summary>
        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
        {
            bool result = base.IsCommandEnable(order, cp);
            if (!result)
            {
                return false;
            }

            var shipment = GetShipmentFromCommandParameters((IPaymentPlan)order, cp);
            if (shipment != null)
            {
                result = shipment.OrderShipmentStatus.IsEditable();
            }

            if (!result)
            {
                return false;
            }

            var lineItem = GetLineItemFromCommandParameters((IPaymentPlan)order, cp);
            if (lineItem != null)
            {
                // Only line items that still have a catalog entry can be edited
                CatalogEntryDto catalogEntry = CatalogContext.Current.GetCatalogEntryDto(lineItem.Code);
                result = catalogEntry.CatalogEntry.Count > 0;
            }

            return result;
        }

        protected override void DoCommand(IOrderGroup order, CommandParameters cp)
        {
            CHelper.RequireDataBind();
            base.DoCommand(order, cp);
            EditShipmentLineItem(order, cp);
        }
        #endregion

        #region EditShipmentLineItem
        protected void EditShipmentLineItem(IOrderGroup order, CommandParameters cp)
        {
            Mediachase.Commerce.Orders.PaymentPlan po = (Mediachase.Commerce.Orders.PaymentPlan)order;
            var shipment = GetShipmentFromCommandParameters(po, cp);
            var lineItem = GetLineItemFromCommandParameters(po, cp);
            // Each value falls back to -1 when its parameter is absent, and each is written below
            // only when it differs from the line item's current value.
            decimal quantity = CommandHandlerHelper.GetValueFromCommandParameter(cp, QuantityParameterKey, -1M);
            decimal discountAmount = CommandHandlerHelper.GetValueFromCommandParameter(cp, DiscountAmountParameterKey, -1M);

            var form = order.GetFirstForm();
            var warnings = new List<string>();
            string manualDiscountRemovedWarning = string.Empty;
            // Any change below sets this flag, and it decides whether the purchase-order workflow
            // runs, so an edit that changes nothing costs no recalculation.
            bool recalculatePurchaseOrder = false;

            var manualDiscount = default(PromotionInformation);

            // Edit values as on Line Item in a shipment as on Line Item in order (which are the same actually)
            if (shipment != null && lineItem != null)
            {
                if (lineItem.Quantity != quantity)
                {
                    lineItem.Quantity = quantity;
                    recalculatePurchaseOrder = true;
                }

                if (discountAmount != lineItem.TryGetDiscountValue(li => li.EntryAmount))
                {
                    lineItem.TrySetDiscountValue(li => li.EntryAmount, discountAmount);
                    recalculatePurchaseOrder = true;
                }
            }

            // Get Manual Discount for the current line item if any
            if (lineItem != null)
            {
                manualDiscount = OrderHelper.GetManualDiscount(form, lineItem.Code);
            }

            // One line item with multiple quantities can be splitted into different shipments and the same manual discount can be applied in different shipments. 
            // Disconnect manual discount in case the same line has been splitted into multiple shipments
            if (manualDiscount != null && order.GetAllLineItems().Where(li => li.Code == lineItem.Code).Count() > 1)
            {
                // manualDiscount is only assigned when lineItem is non-null, so lineItem is never
                // null here. The count covers line items with the same code across every form and
                // shipment; for example, code A split into shipments of 2 and 1 units gives a
                // count of 2, so the discount is removed from the form's promotions. This runs
                // whether or not a value was edited.
                form.Promotions.Remove(manualDiscount);
                recalculatePurchaseOrder = true;
                manualDiscountRemovedWarning = "Manual discount for line item '" + lineItem.Code + "' will be removed in all shipments.";
            }

            if (recalculatePurchaseOrder)
            {
                // The recalculation's warnings replace the empty list, so the manual-discount
                // warning added next always ends up last.
                warnings = OrderGroupWorkflowManager.GetWarningsFromWorkflowResult(
                    OrderStatusManager.RecalculatePurchaseOrder(po)).ToList();
            }

            if (!string.IsNullOrEmpty(manualDiscountRemovedWarning))
            {
                warnings.Add(manualDiscountRemovedWarning);
            }

            if (warnings.Any())
            {
                // All messages are joined into one status line separated by commas.
                CommandHandlerHelper.ShowStatusMessage(String.Join(", ", warnings), this.CommandManager);
            }
        }
        #endregion
    }
}
