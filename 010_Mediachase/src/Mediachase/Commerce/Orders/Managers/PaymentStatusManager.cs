using System;
using EPiServer.Commerce.Order;

namespace Mediachase.Commerce.Orders.Managers
{
    /// <summary>
    /// Contains logic for implementing the payment status flow.
    /// </summary>
    public static class PaymentStatusManager
    {
        /// <summary>
        /// Determines whether payment status is <see cref="PaymentStatus.Pending"/>.
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <returns>
        ///   <c>true</c> if it's possible to process a payment.
        /// </returns>
        public static bool IsPaymentProcessable(Payment payment)
        {
            if (payment == null)
            {
                throw new ArgumentNullException("payment");
            }

            // Unset or unknown status text reads as Pending, so a payment whose status was never
            // set counts as processable.
            return GetPaymentStatus(payment) == PaymentStatus.Pending;
        }

        /// <summary>
        /// Validate and processes the payment.
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <returns></returns>
        public static Payment ProcessPayment(Payment payment)
        {
            if (payment == null)
            {
                throw new ArgumentNullException("payment");
            }

            // This binds to the IPayment helper, so Payment must implement IPayment. The same
            // instance is changed in place and returned.
            SetPaymentStatus(payment, PaymentStatus.Processed);
            return payment;
        }

        /// <summary>
        /// Validate and processes the payment.
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <returns></returns>
        public static IPayment ProcessPayment(IPayment payment)
        {
            if (payment == null)
            {
                throw new ArgumentNullException("payment");
            }

            SetPaymentStatus(payment, PaymentStatus.Processed);
            return payment;
        }

        /// <summary>
        /// Validate and fails the payment.
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <returns></returns>
        public static Payment FailPayment(Payment payment)
        {
            if (payment == null)
            {
                throw new ArgumentNullException("payment");
            }

            SetPaymentStatus(payment, PaymentStatus.Failed);
            return payment;
        }

        /// <summary>
        /// Validate and fails the payment.
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <returns></returns>
        public static IPayment FailPayment(IPayment payment)
        {
            if (payment == null)
            {
                throw new ArgumentNullException("payment");
            }

            SetPaymentStatus(payment, PaymentStatus.Failed);
            return payment;
        }

        /// <summary>
        /// Gets the payment status.
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <returns></returns>
        public static PaymentStatus GetPaymentStatus(Payment payment)
        {
            // There is no null check here, so a null payment throws NullReferenceException rather
            // than ArgumentNullException.
            return GetStatus(payment.Status, PaymentStatus.Pending);
        }

        /// <summary>
        /// Gets the payment status.
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <returns></returns>
        public static PaymentStatus GetPaymentStatus(IPayment payment)
        {
            return GetStatus(payment.Status, PaymentStatus.Pending);
        }

        private static void SetPaymentStatus(IPayment payment, PaymentStatus status)
        {
            // Stores the member name, such as "Processed", which GetStatus parses back to the same
            // value.
            payment.Status = status.ToString();
        }

        private static T GetStatus<T>(string status, T defaultStatus)
        where T : struct
        {
            T result;

            // Enum.TryParse fails on null, empty or unrecognised text, so those fall back to
            // defaultStatus. Matching is case-sensitive, and a numeric string parses as that
            // underlying value even when no member has it.
            if (!Enum.TryParse(status, out result))
            {
                result = defaultStatus;
            }

            return result;
        }
    }
}
