/*
 * Turns a payment plan into a new purchase order from the console. The enable check requires at
 * least one payment with a positive id, those payments' amounts must add up to at least the plan
 * total, and no purchase order may already name this plan as its parent. DoCommand saves the plan
 * as a purchase order and reloads it. It then runs the checkout workflow on the new order and the
 * validate workflow on the plan, adds a note naming the current user, saves both and advances the
 * plan's completed cycle count.
 */
namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    using System;
    using EPiServer.Commerce.Order;
    using EPiServer.Security;
    using Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.OrderGroupHandlers;
    using Mediachase.Commerce.Orders;
    using Mediachase.Commerce.Orders.Managers;
    using Mediachase.Commerce.Orders.Search;
    using Mediachase.Commerce.Security;
    using Mediachase.Ibn.Web.UI;
    using Mediachase.Web.Console.Common;

    /// <summary>
    /// Represents command handler for convert to purchase order action
    /// </summary>
    public class ConvertToPurchaseOrderPaymentPlanHandler : EditableCommandHandler
    {
        private const string PendingStatusString = "Pending";
        private const string PaymentIdParameterKey = "PaymentId";

        protected override bool IsCommandEnable(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            bool result = base.IsCommandEnable(order, cp);

            if (result)
            {
                // Starts as false so the command is enabled only after every check below passes.
                result = false;
                PaymentPlan orderGroup = (PaymentPlan)order;

                if (orderGroup.OrderForms[0].Payments.Count == 0)
                    return false;

                decimal approvedAmount = 0;
                bool atLeastOneProcessedPayment = false;

                // Only payments with a positive PaymentId count toward the approved amount.
                // Example: 30 (id 5), 70 (id 6) and 50 (id 0) against a total of 100 sum to 100
                // and pass; without the id 6 payment the sum is 30 and the command is disabled.
                foreach (Payment payment in orderGroup.OrderForms[0].Payments)
                    if (payment.PaymentId > 0)
                    {
                        approvedAmount += payment.Amount;
                        atLeastOneProcessedPayment = true;
                    }

                if (!atLeastOneProcessedPayment || approvedAmount < orderGroup.Total)
                    return false;

                // Check purchase orders
                OrderSearchOptions searchOption = new OrderSearchOptions();
                OrderSearchParameters parameters = new OrderSearchParameters();
                searchOption.Namespace = "Mediachase.Commerce.Orders";
                searchOption.Classes.Add("PurchaseOrder");

                searchOption.RecordsToRetrieve = 500; 
                // Matches purchase orders whose ParentOrderGroupId equals this plan's id, fetching
                // up to 500 from the first record; a single hit disables the command.
                parameters.SqlMetaWhereClause = string.Format("{0} = {1}", "ParentOrderGroupId", orderGroup.OrderGroupId);

                searchOption.StartingRecord = 0;
                IPurchaseOrder[] poc = OrderContext.Current.Search<PurchaseOrder>(parameters, searchOption);

                if (poc.Length == 0)
                    result = true;
            }

            return result;
        }

        protected override void DoCommand(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            CHelper.RequireDataBind();
            base.DoCommand(order, cp);
            PaymentPlan orderGroup = (PaymentPlan)order;
            var orderReference = OrderRepository.Service.SaveAsPurchaseOrder(orderGroup);
            // The saved order is reloaded by its new id so that the workflow, the note and the
            // final save all act on the stored purchase order.
            var newPurchaseOrder = OrderRepository.Service.Load<IPurchaseOrder>(orderReference.OrderGroupId);
            OrderGroupWorkflowManager.RunWorkflow((OrderGroup)newPurchaseOrder, "CartCheckout");
            OrderGroupWorkflowManager.RunWorkflow(orderGroup, "CartValidate");

            OrderGroupCommandHandlerBase.AddNoteToOrder(newPurchaseOrder, "OrderNote_NewPOPattern_ViaPP",
                new string[] { ManagementHelper.GetUserName(PrincipalInfo.CurrentPrincipal.GetContactId()), "ConsoleManager", orderGroup.OrderGroupId.ToString() });

            OrderRepository.Service.Save(newPurchaseOrder);

            // Each conversion counts as one completed cycle of the plan, stamped with the current
            // UTC time before the plan is saved.
            orderGroup.LastTransactionDate = DateTime.UtcNow;
            orderGroup.CompletedCyclesCount++;

            OrderRepository.Service.Save(orderGroup);
        }
    }
}
