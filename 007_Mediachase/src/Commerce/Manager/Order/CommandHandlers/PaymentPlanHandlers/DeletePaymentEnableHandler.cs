/*
 * Enables deleting one payment only when the base editable check passes, the order is not on hold,
 * a non-empty PaymentId argument is present, and the matching payment in the first form has an
 * empty or Pending status.
 */
namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    using System.Linq;
    using EPiServer.Commerce.Order;
    using Mediachase.Commerce.Orders;
    using Mediachase.Commerce.Orders.Managers;
    using Mediachase.BusinessFoundation.Data.Business;

    public class DeletePaymentEnableHandler : EditableCommandHandler
    {
        private const string _paymentIdParameterKey = "PaymentId";
        
        protected override bool IsCommandEnable(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            bool result = base.IsCommandEnable(order, cp);

            if (result)
            {
                result = !(OrderStatusManager.GetOrderGroupStatus(order) == OrderStatus.OnHold);
                if (cp.CommandArguments.ContainsKey(_paymentIdParameterKey) &&
                    !string.IsNullOrEmpty(cp.CommandArguments[_paymentIdParameterKey]))
                {
                    // Convert.ToInt32 throws on a non-numeric argument.
                    int paymentId = System.Convert.ToInt32(cp.CommandArguments[_paymentIdParameterKey]);
                    

                    Payment payment = order.GetFirstForm().Payments.FirstOrDefault(x => x.PaymentId == paymentId) as Payment;
                    // Any status other than empty or Pending keeps the command disabled; the
                    // comparison with "Pending" is case-sensitive.
                    result = result && (string.IsNullOrEmpty(payment.Status) || payment.Status.Equals("Pending"));
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }
    }
}
