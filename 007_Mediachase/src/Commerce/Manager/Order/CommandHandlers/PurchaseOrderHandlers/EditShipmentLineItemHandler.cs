/*
 * Edits the quantity and discount amount of one line item within a shipment. IsCommandEnable
 * requires an editable shipment and a line item whose code still has a catalog entry.
 * EditShipmentLineItem writes changed values and drops a manual discount shared by several line
 * items with the same code. It recalculates only after a change and reports workflow warnings plus
 * any discount notice in one status message.
 */
using System.Collections.Generic;
using System.Linq;
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	public class EditShipmentLineItemHandler : EditableCommandHandler
	{
		public const string QuantityParameterKey = "Quantity";
		public const string DiscountAmountParameterKey = "DiscountAmount";

		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			bool result = base.IsCommandEnable(order, cp);
			if (!result)
			{
				return false;
			}
			// A missing shipment or line item leaves the earlier result in place rather than
			// disabling the command.
			IShipment shipment = GetShipmentFromCommandParameters((IPurchaseOrder)order, cp);
			if (shipment != null)
			{
				result = shipment.OrderShipmentStatus.IsEditable();
			}
			if (!result)
			{
				return result;
			}
			ILineItem lineItem = GetLineItemFromCommandParameters((IPurchaseOrder)order, cp);
			if (lineItem != null)
			{
				result = CatalogContext.Current.GetCatalogEntryDto(lineItem.Code).CatalogEntry.Count > 0;
			}
			return result;
		}

		protected override void DoCommand(IOrderGroup order, CommandParameters cp)
		{
			CHelper.RequireDataBind();
			base.DoCommand(order, cp);
			EditShipmentLineItem(order, cp);
		}

		protected void EditShipmentLineItem(IOrderGroup order, CommandParameters cp)
		{
			var purchaseOrder = (IPurchaseOrder)order;

			IShipment shipment = GetShipmentFromCommandParameters(purchaseOrder, cp);
			ILineItem lineItem = GetLineItemFromCommandParameters(purchaseOrder, cp);

			// Both values default to -1 when the argument is absent.
			decimal editedQuantity = CommandHandlerHelper.GetValueFromCommandParameter(cp, QuantityParameterKey, decimal.MinusOne);
			decimal editedDiscountAmount = CommandHandlerHelper.GetValueFromCommandParameter(cp, DiscountAmountParameterKey, decimal.MinusOne);
			IOrderForm orderForm = order.GetFirstForm();
			List<string> moreInfo = new List<string>();
			string discountRemovedMsg = string.Empty;
			bool changed = false;
			if (shipment != null && lineItem != null)
			{
				if (lineItem.Quantity != editedQuantity)
				{
					lineItem.Quantity = editedQuantity;
					changed = true;
				}

				// Only line items that implement ILineItemDiscountAmount carry an entry amount to
				// edit.
				var lineItemDiscountAmount = lineItem as ILineItemDiscountAmount;
                if (lineItemDiscountAmount != null && editedDiscountAmount != lineItemDiscountAmount.EntryAmount)
				{
                    lineItemDiscountAmount.EntryAmount = editedDiscountAmount;
					changed = true;
				}
			}

			PromotionInformation promoInfo = null;
			if (lineItem != null)
			{
				promoInfo = OrderHelper.GetManualDiscount(orderForm, lineItem.Code);
			}
			// Example: a code present as line items in two shipments counts 2, so its manual
			// discount is removed from the form for all of them. The null promoInfo test also
			// guards lineItem.Code, since promoInfo is set only when lineItem exists.
			if (promoInfo != null && (from li in order.GetAllLineItems() where li.Code == lineItem.Code select li).Count() > 1)
			{
				//line items are in multiple shipments, should remove the discount
				orderForm.Promotions.Remove(promoInfo);
				changed = true;
				discountRemovedMsg = "Manual discount for line item '" + lineItem.Code + "' will be removed in all shipments.";
			}

			if (changed)
			{
				// Recalculate order
				moreInfo = OrderStatusManager.RecalculatePurchaseOrder((PurchaseOrder)purchaseOrder).GetWarningsFromWorkflowResult().ToList();
			}

			// The discount notice goes after the recalculation warnings, and everything is joined
			// with ", " into one message.
			if (!string.IsNullOrEmpty(discountRemovedMsg))
			{
				moreInfo.Add(discountRemovedMsg);
			}

			if (moreInfo.Any())
			{
				CommandHandlerHelper.ShowStatusMessage(string.Join(", ", moreInfo), CommandManager);
			}

		}
	}
}
