/*
 * Payment gateway that approves every payment without contacting any processor. The ref-message
 * overload forwards to the order-group overload and unpacks its result into the message and a
 * success flag.
 */
using Mediachase.Commerce.Orders;
using EPiServer.Commerce.Order;

namespace Mediachase.Commerce.Plugins.Payment
{
    public class GenericPaymentGateway : AbstractPaymentGateway, IPaymentPlugin
    {
        public override bool ProcessPayment(Orders.Payment payment, ref string message)
        {
            // The payment's grandparent is passed in as the order group.
            PaymentProcessingResult result = ProcessPayment(payment.Parent.Parent, payment);
            message = result.Message;
            return result.IsSuccessful;
        }

        public PaymentProcessingResult ProcessPayment(IOrderGroup orderGroup, IPayment payment)
        {
            // Only an empty type is set to Sale; any existing type is kept.
            if (string.IsNullOrEmpty(payment.TransactionType))
            {
                payment.TransactionType = TransactionType.Sale.ToString();
            }
            return PaymentProcessingResult.CreateSuccessfulResult(string.Empty);
        }
    }
}
