using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Controls;
using Mediachase.Ibn.Web.UI;
using System;
using System.Web;
using System.Linq;
using IOrderGroup = EPiServer.Commerce.Order.IOrderGroup;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
	/// <summary>
	/// Provides the ability to validate the sucessor of Delete LineItem command.
	/// </summary>
	public class DeleteLineItemHandler : PurchaseOrderCommandHandlerBase
	{
		private const string ReturnFormIdQSKey = "ReturnFormId";
		private const string ParentOrderIdKey = "ParentOrderId";

		/// <summary>
		/// Determines whether delete lineitem command is enable.
		/// </summary>
		/// <param name="order">The order group.</param>
		/// <param name="cp">The command parameters.</param>
		/// <returns>true if the command is enable; otherwise false.</returns>
		protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
		{
			// When the page carries an id, the command needs both a parent order id and a return
			// form id in the request items; without an id it is always enabled.
			int id = ManagementHelper.GetIntFromQueryString(IdParameterKey);
			if (id > 0)
			{
				int intFromHttpContext = GetIntFromHttpContext(ReturnFormIdQSKey);
				return (GetIntFromHttpContext(ParentOrderIdKey) > 0 && intFromHttpContext > 0);
			}
			return true;
		}

		/// <summary>
		/// Deletes the item in order.
		/// </summary>
				/// <param name="order">The order group info.</param>
		/// <param name="cp">The command parameters.</param>
		protected override void DoCommand(IOrderGroup order, CommandParameters cp)
		{
			CHelper.RequireDataBind();

			int returnFormId = this.GetIntFromHttpContext(ReturnFormIdQSKey);
			int parentOrderGroupId = this.GetIntFromHttpContext(ParentOrderIdKey);
			// The order group is loaded from the parent order and return form ids held in the
			// request items.
			Mediachase.Commerce.Orders.OrderGroup orderGroup = OrderSessionManager.GetNewOrderGroupObject(parentOrderGroupId, returnFormId);
			this.DeleteItemInOrder(orderGroup, cp, returnFormId, parentOrderGroupId);
		}

		/// <summary>
		/// Deletes the item in order.
		/// </summary>
		/// <param name="orderGroup">The order group.</param>
		/// <param name="cp">The command parameters.</param>
		/// <param name="returnFormId">The return form id.</param>
		/// <param name="parentOrderGroupId">The parent order group id.</param>
        protected void DeleteItemInOrder(Commerce.Orders.OrderGroup orderGroup, CommandParameters cp, int returnFormId, int parentOrderGroupId)
		{
            IOrderForm orderForm = orderGroup.GetFirstForm();
            string[] selectedItems = CommandHandlerHelper.GetCalretecListViewSelectedItems(cp, CommandManager).ToArray();
            for (int pos = 0; pos < selectedItems.Length; pos++)
            {
                string[] keys = CalretecListView.GetPrimaryKeyIdStringItems(selectedItems[pos]);
                // Only the first key, the line item id, is used here.
                if (keys != null)
                {
                    int lineItemId = Int32.Parse(keys[0]);
                    // The code is captured before removal, because manual discounts are cleared by
                    // code afterwards.
                    string code = orderGroup.GetAllLineItems().First(l => l.LineItemId == lineItemId).Code;
                    PurchaseOrderManager.RemoveLineItemFromOrder(orderGroup, lineItemId);
                    OrderHelper.RemoveManualDiscounts(orderForm, code);
                }
            }

			// For a return form the purchase order is recalculated and the cart workflow is
			// skipped.
			if (parentOrderGroupId > 0 && returnFormId > 0)
			{
				Commerce.Orders.PurchaseOrder retOrder = orderGroup as Commerce.Orders.PurchaseOrder;
				if (retOrder != null)
				{
					OrderStatusManager.RecalculatePurchaseOrder(retOrder);
					return;
				}
			}
			//if all the line items is deleted, do not make the payment method back to default & force to go back to cart page
			if (orderGroup.OrderForms[0].LineItems.Any())
			{
				OrderGroupWorkflowManager.RunWorkflow(orderGroup, OrderGroupWorkflowManager.CartPrepareWorkflowName);
			}
		}

		/// <summary>
		/// Returns 0 when the item is missing or does not parse, so callers treat 0 as "not
		/// supplied".
		/// </summary>
		private int GetIntFromHttpContext(string key)
		{
			int result = 0;
			object itemValue = HttpContext.Current.Items[key];
			if (itemValue != null)
			{
				Int32.TryParse(itemValue.ToString(), out result);
			}
			return result;
		}
	}
}
