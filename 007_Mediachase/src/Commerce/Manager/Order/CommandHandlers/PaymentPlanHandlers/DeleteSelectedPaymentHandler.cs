/*
 * Deletes selected payments from the first order form but keeps any payment whose status is set to
 * something other than Pending. The enable check fails on an empty PaymentId argument and rejects
 * on-hold orders. When a PaymentId is given, that payment must exist and have an empty or Pending
 * status; when the argument is absent, only the base and on-hold checks apply. DoCommand walks the
 * selected rows and matches each row's first key part to a payment id.
 */
namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Mediachase.BusinessFoundation.Data;
    using Mediachase.BusinessFoundation.Data.Business;
    using EPiServer.Commerce.Order;
    using Mediachase.Commerce.Catalog.Managers;
    using Mediachase.Commerce.Catalog.Objects;
    using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
    using Mediachase.Commerce.Orders;
    using Mediachase.Commerce.Orders.Managers;
    using Mediachase.Ibn.Web.UI;
    using Mediachase.Web.Console;
    using Mediachase.Web.Console.Common;
    using Mediachase.Web.Console.Controls;
    using Mediachase.Web.Console.Interfaces;

    public class DeleteSelectedPaymentHandler : EditableCommandHandler
    {
        protected override bool IsCommandEnable(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            bool result = base.IsCommandEnable(order, cp);

            if (result)
            {
                // An argument that is present but empty disables the command outright, whereas an
                // absent argument falls through to the on-hold check.
                if (cp.CommandArguments.ContainsKey("PaymentId") &&
                    string.IsNullOrEmpty(cp.CommandArguments["PaymentId"]))
                {
                    return false;
                }

                result = !(OrderStatusManager.GetOrderGroupStatus(order) == OrderStatus.OnHold);

                if (cp.CommandArguments.ContainsKey("PaymentId") && !string.IsNullOrEmpty(cp.CommandArguments["PaymentId"]))
                {
                    int paymentId = System.Convert.ToInt32(cp.CommandArguments["PaymentId"]);
                    Payment payment = order.GetFirstForm().Payments.FirstOrDefault(x => x.PaymentId == paymentId) as Payment;
                    // The payment comes from FirstOrDefault and may be null; a missing payment
                    // disables the command.
                    result = result && payment != null && (string.IsNullOrEmpty(payment.Status) || payment.Status.Equals("Pending"));
                }
            }

            return result;
        }

        protected override void DoCommand(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            CHelper.RequireDataBind();
            base.DoCommand(order, cp);

            // Retrieve the array of items to delete
            string[] items = CommandHandlerHelper.GetCalretecListViewSelectedItems(cp, CommandManager).ToArray();

            if (items == null)
                return;

            ICollection<IPayment> payments = order.GetFirstForm().Payments;

            for (int i = 0; i < items.Length; i++)
            {
                string[] keyFields = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
                if (keyFields != null)
                {
                    // Convert.ToInt32 throws on a non-numeric first key part; rows with no
                    // matching payment are passed over.
                    int paymentId = Convert.ToInt32(keyFields.First());

                    IPayment payment = payments.FirstOrDefault(x => x.PaymentId == paymentId);
                    if (payment != null)
                    {
                        // Same status rule as the enable check: a payment with any status other
                        // than empty or Pending is skipped rather than deleted, and the remaining
                        // rows are still processed.
                        if (!string.IsNullOrEmpty(payment.Status) && !payment.Status.Equals("Pending"))
                        {
                            continue;
                        }

                        ((Payment)payment).Delete();
                    }
                }
            }
        }
    }
}
