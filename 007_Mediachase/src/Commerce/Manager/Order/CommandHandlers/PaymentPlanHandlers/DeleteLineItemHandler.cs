/*
 * Removes selected line items from an order group built from query-string ids, together with the
 * manual discounts tied to each removed item's code. The order passed to the command is not used;
 * OrderSessionManager supplies the group from the parent order id and the return form id. After
 * the removals, the group is recalculated as a payment plan when both ids are positive; otherwise
 * the cart preparation workflow runs.
 */
namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    using System;
    using System.Linq;
    using Mediachase.BusinessFoundation.Data;
    using EPiServer.Commerce.Order;
    using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
    using Mediachase.Commerce.Manager.Apps_Code.Order;
    using Mediachase.Commerce.Orders;
    using Mediachase.Commerce.Orders.Dto;
    using Mediachase.Commerce.Orders.Managers;
    using Mediachase.Ibn.Web.UI;
    using Mediachase.Web.Console.Common;
    using Mediachase.Web.Console.Controls;

    public class DeleteLineItemHandler : PaymentPlanCommandHandlerBase
    {
        private const string ReturnFormIdQSKey = "ReturnFormId";
        private const string ParentOrderIdKey = "ParentOrderId";

        protected override bool IsCommandEnable(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            int returnFormId = ManagementHelper.GetIntFromQueryString(ReturnFormIdQSKey);
            int parentOrderId = ManagementHelper.GetIntFromQueryString(ParentOrderIdKey);
            int lineItemId = ManagementHelper.GetIntFromQueryString(IdParameterKey);

            // Example: ReturnFormId 0, ParentOrderId 3 and Id 7 give false || false, so the
            // command is disabled; with ReturnFormId 2 instead it is enabled whatever the Id.
            return (returnFormId > 0 && parentOrderId > 0) || lineItemId <= 0;
        }

        protected override void DoCommand(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            CHelper.RequireDataBind();
            int returnFormId = ManagementHelper.GetIntFromQueryString(ReturnFormIdQSKey);
            int parentOrderGroupId = ManagementHelper.GetIntFromQueryString(ParentOrderIdKey);

            OrderGroup orderGroup = OrderSessionManager.GetNewOrderGroupObject(parentOrderGroupId, returnFormId);

            DeleteItemInPaymentPlan(orderGroup, cp, returnFormId, parentOrderGroupId);
        }

        /// <summary>
        /// Deletes the line item of each selected row, reading only the first key part as the line
        /// item id.
        /// </summary>
        protected void DeleteItemInPaymentPlan(OrderGroup orderGroup, Mediachase.BusinessFoundation.CommandParameters cp,
            int returnFormId, int parentOrderGroupId)
        {
            IOrderForm subform = orderGroup.GetFirstForm();

            // Retrieve the array of items to delete
            string[] items = CommandHandlerHelper.GetCalretecListViewSelectedItems(cp, this.CommandManager).ToArray();
            for (int i = 0; i < items.Length; i++)
            {
                int lineItemId;
                string[] keyFields = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
                
                if (keyFields != null)
                {
                    lineItemId = Int32.Parse(keyFields[0]);

                    // The code is read before the removal because the discount cleanup below needs
                    // it after the item is gone; First throws InvalidOperationException if no line
                    // item has that id.
                    string lineItemCode = orderGroup.GetAllLineItems().First(l => l.LineItemId == lineItemId).Code;

                    // Remove the item
                    PurchaseOrderManager.RemoveLineItemFromOrder(orderGroup, lineItemId);

                    // Remove the discounts based on this item code
                   OrderHelper.RemoveManualDiscounts(subform, lineItemCode);
                   
                }
            }

            // This branch mirrors the enable rule: when both ids are positive the group is handled
            // as a payment plan, and the cast requires it to be one.
            if (parentOrderGroupId > 0 && returnFormId > 0)
                OrderStatusManager.RecalculatePurchaseOrder((PaymentPlan)orderGroup);
            else
                OrderGroupWorkflowManager.RunWorkflow(orderGroup, "CartPrepare");
        }
    }
}
