using System;
using System.Collections.Generic;
using System.Linq;
using System.Workflow.ComponentModel;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Exceptions;
using Mediachase.Commerce.Orders.Managers;

namespace Mediachase.Commerce.Workflow.Activities.Cart
{
    /// <summary>
    /// Processes the pending payments of the order group (or only <see cref="Payment"/>, when set) through the payment
    /// gateway class that each payment's method names, with the method's parameters as the gateway's settings. A
    /// processed payment counts in its form's authorized or captured total; a payment that fails throws a
    /// <see cref="PaymentException"/> with the gateway's message, which ends the workflow in its fault path.
    /// </summary>
    public class ProcessPaymentActivity : OrderGroupActivityBase
    {
        /// <summary>The one payment to process; null processes all pending payments.</summary>
        public Payment Payment { get; set; }

        /// <summary>The shipment the payment is for, where a payment covers one shipment.</summary>
        public Shipment Shipment { get; set; }

        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            IEnumerable<Payment> payments = Payment != null
                ? new[] { Payment }
                : OrderGroup.OrderForms.Cast<OrderForm>().SelectMany(form => form.Payments.Cast<Payment>()).ToList();
            foreach (Payment payment in payments.Where(PaymentStatusManager.IsPaymentProcessable))
            {
                ProcessPayment(payment);
            }

            return ActivityExecutionStatus.Closed;
        }

        private void ProcessPayment(Payment payment)
        {
            PaymentMethodDto paymentMethod = PaymentManager.GetPaymentMethod(payment.PaymentMethodId, true);
            if (paymentMethod == null || paymentMethod.PaymentMethod.Count == 0)
            {
                throw new PaymentException(PaymentException.ErrorType.ConfigurationError, "", "The payment method " + payment.PaymentMethodName + " is not set up.");
            }

            Type gatewayType = Type.GetType(paymentMethod.PaymentMethod[0].ClassName ?? "");
            if (gatewayType == null)
            {
                throw new PaymentException(PaymentException.ErrorType.ConfigurationError, "", "The payment gateway " + paymentMethod.PaymentMethod[0].ClassName + " of the payment method " + payment.PaymentMethodName + " is not found.");
            }

            object gateway = Activator.CreateInstance(gatewayType);
            string message = "";
            bool processed;
            if (gateway is IPaymentPlugin)
            {
                PaymentProcessingResult result = ((IPaymentPlugin)gateway).ProcessPayment(OrderGroup, payment);
                processed = result.IsSuccessful;
                message = result.Message;
            }
            else
            {
                IPaymentGateway paymentGateway = (IPaymentGateway)gateway;
                paymentGateway.Settings = paymentMethod.PaymentMethodParameter
                    .Where(parameter => parameter.PaymentMethodId == payment.PaymentMethodId)
                    .ToDictionary(parameter => parameter.Parameter, parameter => parameter.Value);
                processed = paymentGateway.ProcessPayment(payment, ref message);
            }

            if (!processed)
            {
                PaymentStatusManager.FailPayment(payment);
                throw new PaymentException(PaymentException.ErrorType.ProviderError, "", message);
            }

            PaymentStatusManager.ProcessPayment(payment);
            OrderForm form = OrderGroup.OrderForms.Cast<OrderForm>().FirstOrDefault(f => f.Payments.Cast<Payment>().Contains(payment));
            if (form != null)
            {
                if (payment.TransactionType == TransactionType.Authorization.ToString())
                {
                    form.AuthorizedPaymentTotal += payment.Amount;
                }
                else if (payment.TransactionType == TransactionType.Capture.ToString() || payment.TransactionType == TransactionType.Sale.ToString())
                {
                    form.CapturedPaymentTotal += payment.Amount;
                }
            }
        }
    }
}
