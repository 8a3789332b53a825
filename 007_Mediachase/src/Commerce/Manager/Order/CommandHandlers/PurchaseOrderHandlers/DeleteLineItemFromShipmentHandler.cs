using System.Collections.Generic;
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Controls;
using System.Linq;
using IOrderGroup = EPiServer.Commerce.Order.IOrderGroup;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	/// <summary>
	/// Provides the ability to validate the sucessor of Delete LineItem From Shipment command.
	/// </summary>
	public class DeleteLineItemFromShipmentHandler : EditableCommandHandler
	{
		/// <summary>
		/// Determines whether delete lineitem from shipment command is enable.
		/// </summary>
		/// <param name="order">The order.</param>
		/// <param name="cp">The command parameters.</param>
		/// <returns>true if the command is enable; otherwise false.</returns>
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
            bool result = base.IsCommandEnable(order, cp);

            // Unlike the shipment check, a failed lock check returns at once.
            if (!result)
            {
                return false;
            }

            IShipment shipment = GetShipmentFromCommandParameters((IPurchaseOrder)order, cp);
			if (shipment != null)
			{
				result = shipment.OrderShipmentStatus.IsEditable();
			}

			return result;
		}

		/// <summary>
		/// Deletes the line items from shipment.
		/// </summary>
		/// <param name="order">The order group info.</param>
		/// <param name="cp">The command parameters.</param>
		protected override void DoCommand(IOrderGroup order, CommandParameters cp)
		{
			CHelper.RequireDataBind();
            IPurchaseOrder purchaseOrder = (IPurchaseOrder)order;
			// Takes the edit lock before removing anything.
			base.DoCommand(order, cp);

			RemoveLineItemFromShipment(purchaseOrder, cp);
		}

        /// <summary>
        /// Removes the line item from shipment.
        /// </summary>
        /// <param name="purchaseOrder">The cart.</param>
        /// <param name="cp">The command parameters.</param>
        protected void RemoveLineItemFromShipment(IPurchaseOrder purchaseOrder, CommandParameters cp)
        {
            string[] selectedItems = CommandHandlerHelper.GetCalretecListViewSelectedItems(cp, CommandManager).ToArray();
            bool needValidate = false;
            IOrderForm orderForm = purchaseOrder.GetFirstForm();
            List<string> notifications = new List<string>();
            for (int pos = 0; pos < selectedItems.Length; pos++)
            {
                string[] keys = CalretecListView.GetPrimaryKeyIdStringItems(selectedItems[pos]);
                // Each selected key holds the line item id followed by the shipment id; keys with
                // fewer than two parts are skipped.
                if (keys != null && keys.Length >= 2)
                {
                    int lineItemId = int.Parse(keys[0]);
                    int shipmentId = int.Parse(keys[1]);
                    // Gift status is read before removal, because removal takes the item out of
                    // the form.
                    var lineItem = orderForm.GetAllLineItems().FirstOrDefault(l => l.LineItemId == lineItemId);
                    var containingPromoGiftItem = orderForm.ContainPromotionGiftItem(lineItem);
                    PurchaseOrderManager.RemoveLineItemFromOrder(purchaseOrder, shipmentId, lineItemId);

                    // Manual discounts are removed by code, so the same item's discounts in other
                    // shipments go too, and the user is told.
                    var haveRemoveDiscounts = OrderHelper.RemoveManualDiscounts(orderForm, lineItem.Code);
                    if (haveRemoveDiscounts)
                    {
                        notifications.Add("Manual discounts for line item '" + lineItem.Code + "' in all shipments will also be removed.");
                    }

                    // Removing a gift item only trims the promotion records; removing any other
                    // item triggers the cart validation workflow after the loop.
                    if (containingPromoGiftItem)
                    {
                        UpdateGiftPromotionInfos(orderForm, lineItem);
                    }
                    else
                    {
                        needValidate = true;
                    }
                }

            }

            // The workflow runs once, however many non-gift items were removed.
            if (needValidate)
            {
                // Run CartValidate WF to also update the order status and to remove gift item if the qualifying item in the cart is removed
                OrderGroupWorkflowManager.RunWorkflow((Mediachase.Commerce.Orders.OrderGroup)purchaseOrder, OrderGroupWorkflowManager.CartValidateWorkflowName);
            }

            if (notifications.Any())
            {
                CommandHandlerHelper.ShowStatusMessage(string.Join(", ", notifications), CommandManager);
            }
        }

        /// <summary>
        /// A free-gift promotion whose only entry is the removed code is dropped; otherwise only
        /// that entry is removed. The list is copied first so the collection can change during the
        /// loop.
        /// </summary>
        private static void UpdateGiftPromotionInfos(IOrderForm orderForm, ILineItem lineItemToRemove)
        {
            foreach (var promotionInformation in
                orderForm.Promotions.Where(x => x.RewardType == RewardType.FreeGiftItem &&
                x.Entries.Any(e => e.EntryCode == lineItemToRemove.Code)).ToList())
            {
                if (promotionInformation.Entries.Count == 1)
                {
                    orderForm.Promotions.Remove(promotionInformation);
                }
                else
                {
                    var removeEntry = promotionInformation.Entries.Single(e => e.EntryCode == lineItemToRemove.Code);
                    promotionInformation.Entries.Remove(removeEntry);
                }
            }
        }
	}
}
