/*
 * Decides whether a payment may be added to a payment plan and, when run, appends the payment
 * passed in the command parameters to the first order form. The enable check runs the base
 * editable check first, then rejects on-hold, completed and cancelled orders, then requires the
 * order total to exceed what is already authorized plus captured. DoCommand runs the base command
 * before reading the payment, and it recalculates the plan only when a payment was supplied.
 */
namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    using System.Web;
    using EPiServer.Commerce.Order;
    using Mediachase.BusinessFoundation.Data.Business;
    using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
    using Mediachase.Commerce.Orders;
    using Mediachase.Commerce.Orders.Managers;
    using Mediachase.Commerce.Orders.Search;
    using Mediachase.Commerce.Shared;
    using Mediachase.Ibn.Web.UI;
    using Mediachase.Web.Console;
    using Mediachase.Web.Console.Interfaces;

    public class AddPaymentEnableHandler : EditableCommandHandler
    {
        /// <summary>
        /// Command parameter key under which the Payment object to add is passed in.
        /// </summary>
        private const string _paymentParameterKey = "Payment";

        protected override bool IsCommandEnable(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            bool result = base.IsCommandEnable(order, cp);

            if (result)
            {
                OrderStatus orderStatus = OrderStatusManager.GetOrderGroupStatus(order);
                result = orderStatus != OrderStatus.OnHold && orderStatus != OrderStatus.Completed && !(orderStatus == OrderStatus.Cancelled);
            }

            if (result)
            {
                // Example: total 100, authorized 40 and captured 60 gives 100 > 100, which is
                // false, so a fully covered order cannot take another payment.
                result = order.GetTotal().Amount > order.GetFirstForm().AuthorizedPaymentTotal +
                    order.GetFirstForm().CapturedPaymentTotal;
            }

            return result;
        }
        protected override void DoCommand(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            CHelper.RequireDataBind();
            PaymentPlan orderGroup = (PaymentPlan)order;
            base.DoCommand(orderGroup, cp);
            Payment payment = CommandHandlerHelper.GetValueFromCommandParameter<Payment>(cp, _paymentParameterKey, null);

            if (payment != null)
            {
                orderGroup.OrderForms[0].Payments.Add(payment);
                // Recalculation follows the add so that the plan's totals and status take the new
                // payment into account.
                OrderStatusManager.RecalculatePurchaseOrder(orderGroup);
            }
        }
    }
}
