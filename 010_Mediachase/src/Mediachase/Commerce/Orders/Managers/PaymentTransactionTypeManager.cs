namespace Mediachase.Commerce.Orders.Managers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    ///  A static helper class that manages a Payment.TransactionType values.
    /// </summary>
    public static class PaymentTransactionTypeManager
    {
        /// <summary>
        /// Return the actual payments that mean user's intention to be processed.
        /// </summary>
        /// <param name="payments"></param>
        /// <param name="tranTypes"></param>
        /// <returns></returns>
        public static IEnumerable<Payment> GetResultingPaymentsByTransactionTypes(IEnumerable<Payment> payments, IEnumerable<TransactionType> tranTypes)
        {
            // The result is the concatenation of each type's results in the order of tranTypes, so
            // a payment matching two requested types is added once per type.
            var retVal = new List<Payment>();
            var paymentsByTransactionType = payments;
            foreach (var type in tranTypes)
            {
                retVal.AddRange(GetResultingPaymentsByTransactionType(paymentsByTransactionType, type));
            }

            return retVal;
        }

        /// <summary>
        /// Return the actual payments that are mean user's intention.
        /// it means the previous statuses are canceled by next transaction type.
        /// Therefore, user's intention is shown in the most recent transaction status of the report.
        /// </summary>
        /// <param name="payments">Total List of Payments</param>
        /// <param name="type">Payment Transaction type</param>
        /// <returns>Pure list of results for the payment statuses</returns>
        public static IEnumerable<Payment> GetResultingPaymentsByTransactionType(IEnumerable<Payment> payments, TransactionType type)
        {
            var retVal = new List<Payment>();

            // Only payments whose own TransactionType equals the requested type are considered;
            // the related payments are then looked up across the whole order form, not just this
            // input.
            foreach (Payment payment in GetPaymentsByTransactionType(payments, new[] { type }))
            {
                // GetAllRelatedPayments tracks all the side effects from the current transaction with list of all payments by the payment's TransactionID.
                // ex) Authorization has Void as a side effect
                // Capture has Void and Credit as a side effect
                // etc
                // Those called as 'original' by user's intention
                var relatedPayments = GetAllRelatedPayments(payment)
                    .Where(x => PaymentStatusManager.GetPaymentStatus(x) == PaymentStatus.Processed);

                if (type == TransactionType.Authorization)
                {
                    // An authorization stays open only while no processed Void or Capture shares
                    // its TransactionID; one processed capture closes it, even for a partial
                    // amount.
                    if (!relatedPayments.Any(x =>
                    {
                        var tran = GetPaymentTransactionType(x);
                        return tran == TransactionType.Void || tran == TransactionType.Capture;
                    }))
                    {
                        // Original
                        yield return payment;
                    }

                    // The Void-only check below must not also run for authorizations.
                    continue;
                }

                // For Capture, Sale, Credit and other types only a processed Void cancels the
                // payment; a processed Credit on the same TransactionID does not remove a capture.
                if (!relatedPayments.Any(x => GetPaymentTransactionType(x) == TransactionType.Void))
                {
                    // Original
                    yield return payment;
                }
            }
        }

        /// <summary>
        /// Gets the available payments of current transaction type of the provided collection of payments.
        /// It means to retrieve the resulting payments in an intermediate transaction type.
        /// For example: getting payments for capture transaction 'type' parameter san be only authorization payments as sources because some part of the authorizes can be captured(shipped) or some voids can be allowed.
        /// </summary>
        /// <param name="payments">The collection of payments.</param>
        /// <param name="type">The type of the current transaction.</param>
        /// <returns>List of available payments intermediate transaction</returns>
        public static IEnumerable<Payment> GetAvailablePaymentsByTransactionType(IEnumerable<Payment> payments, TransactionType type)
        {
            // Any type other than Capture, Credit or Void yields an empty sequence, never null.
            var availablePayments = new Payment[0] as IEnumerable<Payment>;
            if (type == TransactionType.Capture)
            {
                availablePayments = GetResultingPaymentsByTransactionType(payments, TransactionType.Authorization);
            }
            else if (type == TransactionType.Credit)
            {
                availablePayments = GetResultingPaymentsByTransactionTypes(payments, new[] { TransactionType.Capture, TransactionType.Sale });
            }
            else if (type == TransactionType.Void)
            {
                // Void may target any still-standing authorization, capture, sale or credit.
                availablePayments = GetResultingPaymentsByTransactionTypes(
                    payments,
                    new[] { TransactionType.Authorization, TransactionType.Capture, TransactionType.Sale, TransactionType.Credit });
            }

            return availablePayments;
        }

        /// <summary>
        /// Gets the Payment Transaction Type of defined payment
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <returns>The TransactionType value of defined payment</returns>
        public static TransactionType GetPaymentTransactionType(Payment payment)
        {
            TransactionType type = TransactionType.Other;
            if (!string.IsNullOrEmpty(payment.TransactionType))
            {
                // Enum.Parse is case-sensitive here and throws ArgumentException for a name that
                // is not a TransactionType member; null or empty maps to Other.
                type = (TransactionType)Enum.Parse(typeof(TransactionType), payment.TransactionType);
            }

            return type;
        }

        /// <summary>
        /// Returns payments with the same transaction id that can belong to different transaction types
        /// </summary>
        /// <param name="payment">payment</param>
        /// <returns></returns>
        public static IEnumerable<Payment> GetAllRelatedPayments(Payment payment)
        {
            if (payment == null)
            {
                throw new ArgumentNullException("payment");
            }

            // Related payments are found through the parent's Payments collection, so a payment
            // without a parent cannot be resolved.
            if (payment.Parent == null)
            {
                throw new NullReferenceException("payment.Parent");
            }

            // The payment itself always matches its own TransactionID and is included. ToArray
            // snapshots the collection before filtering.
            return payment.Parent.Payments.ToArray().Where(x => x.TransactionID == payment.TransactionID);
        }

        private static IEnumerable<Payment> GetPaymentsByTransactionType(IEnumerable<Payment> payments, TransactionType[] types)
        {
            // Payments whose TransactionType string fails to parse throw here rather than being
            // skipped.
            return payments.Where(x => types.Any(type => GetPaymentTransactionType(x) == type));
        }
    }
}
