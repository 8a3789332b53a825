/*
 * Helpers that read a payment's transaction type from its stored string and find the payments that
 * share its transaction id. The related-payment lookup goes through a settable delegate, which
 * defaults to GetRelatedPayments.
 */
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.Commerce.Order
{
    public static class IPaymentExtensions
    {
        public static TransactionType GetPaymentTransactionType(this IPayment payment)
        {
            if (string.IsNullOrEmpty(payment.TransactionType))
            {
                return TransactionType.Other;
            }

            // Enum.Parse is case-sensitive here and throws ArgumentException for text that is not
            // a TransactionType name. Only null or empty text maps to Other.
            return (TransactionType)Enum.Parse(typeof(TransactionType), payment.TransactionType);
        }

        public static bool HasTransactionType(this IPayment payment, TransactionType transactionType)
        {
            return payment.GetPaymentTransactionType() == transactionType;
        }

        internal static Func<IPayment, IEnumerable<IPayment>> RelatedPaymentsGetter { get; set; } = GetRelatedPayments;

        /// <summary>
        /// Gets the related payments from payment.transactionId (auth -> capture, sale, return)
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <returns>Related payments.</returns>
        public static IEnumerable<IPayment> GetAllRelatedPayments(this IPayment payment)
        {
            return RelatedPaymentsGetter(payment);
        }

        private static IEnumerable<IPayment> GetRelatedPayments(IPayment payment)
        {
            if (payment == null)
            {
                throw new ArgumentNullException(nameof(payment));
            }

            // Requires the concrete Payment class (otherwise an InvalidCastException is thrown)
            // with a parent set. The result includes the payment itself and is filtered lazily
            // over a snapshot of the parent's payments.
            var relatedPayments = (Mediachase.Commerce.Orders.Payment)payment;
            if (relatedPayments.Parent == null)
            {
                throw new NullReferenceException($"{nameof(payment)}.{nameof(relatedPayments.Parent)}");
            }

            var currentPayments = relatedPayments.Parent.Payments.ToArray();
            return currentPayments.Where(x => x.TransactionID == payment.TransactionID);
        }
    }
}
