/*
 * Extension methods over an order form. They cover totals delegated to a lazily resolved
 * calculator, flattening line items across shipments, gift and manual promotion lookups, and
 * recalculation of payment totals. UpdatePaymentTotals drives the payment part. It splits the
 * form's payments by transaction type through GetPaymentsByTransactionType, which drops voided
 * transactions and fully captured authorizations, and then sums only Processed payments with
 * GetPaymentsTotalAmount. The promotion helpers read from and append to the form's Promotions
 * collection; nothing here saves the form.
 */
using EPiServer.Commerce.Marketing;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.Commerce.Order
{
    public static class IOrderFormExtensions
    {
        /// <summary>
        /// Resolved from the service locator on the first call to an overload without a calculator,
        /// then kept for the rest of the process.
        /// </summary>
        private static readonly Lazy<IOrderFormCalculator> OrderFormCalculator = new Lazy<IOrderFormCalculator>(
            () => ServiceLocator.Current.GetInstance<IOrderFormCalculator>());

        public static Money GetHandlingTotal(this IOrderForm orderForm, Currency currency) => GetHandlingTotal(orderForm, currency, OrderFormCalculator.Value);
        public static Money GetHandlingTotal(this IOrderForm orderForm, Currency currency, IOrderFormCalculator orderFormCalculator) => orderFormCalculator.GetHandlingTotal(orderForm, currency);

        public static Money GetSubTotal(this IOrderForm orderForm, Currency currency) => GetSubTotal(orderForm, currency, OrderFormCalculator.Value);
        public static Money GetSubTotal(this IOrderForm orderForm, Currency currency, IOrderFormCalculator orderFormCalculator) => orderFormCalculator.GetSubTotal(orderForm, currency);

        public static Money GetTotal(this IOrderForm orderForm, IMarket market, Currency currency) => GetTotal(orderForm, market, currency, OrderFormCalculator.Value);
        public static Money GetTotal(this IOrderForm orderForm, IMarket market, Currency currency, IOrderFormCalculator orderFormCalculator) => orderFormCalculator.GetTotal(orderForm, market, currency);

        public static IEnumerable<ILineItem> GetAllLineItems(this IOrderForm orderForm)
        {
            // The result is lazy, so it reflects the shipments as they are when it is enumerated,
            // not when this method is called.
            return orderForm.Shipments.Count == 0 ? Enumerable.Empty<ILineItem>() : orderForm.Shipments.SelectMany(shipment => shipment.LineItems);
        }

        public static bool ContainGiftItemAddedByPromotionSystem(this IOrderForm orderForm, string giftItemCode)
        {
            // True when any Gift promotion lists the code among its entries. The match uses
            // string.Equals (ordinal and case-sensitive), and each entry code must be non-null
            // because Equals is called on it.
            return orderForm.Promotions
                .Where(x => x.RewardType == RewardType.Gift)
                .SelectMany(x => x.Entries)
                .Any(x => x.EntryCode.Equals(giftItemCode));
        }

        public static bool ContainPromotionGiftItem(this IOrderForm orderForm, ILineItem lineItem)
        {
            // Both conditions are required. A gift-flagged item that no gift promotion names gives
            // false, and so does a promoted code on a non-gift item.
            return lineItem.IsGift && orderForm.ContainGiftItemAddedByPromotionSystem(lineItem.Code);
        }

        /// <summary>
        /// Update payment total for orderform using transaction type.
        /// <remarks>
        /// Authorization - Sum Processed authorizations that are neither voided nor fully captured.
        /// Capture - Sum Processed payments.
        /// Sale - Sum Processed payments.
        /// Credit - Subtract Processed payments from the captured total.
        /// </remarks>
        /// </summary>
        /// <param name="orderForm">The order form whose payment totals are updated.</param>
        public static void UpdatePaymentTotals(this IOrderForm orderForm)
        {
            // A snapshot of the payments serves as the candidate set for all four transaction
            // types, so every list sees the same payments.
            var payments = orderForm.Payments.ToArray();
            var authPayments = GetPaymentsByTransactionType(orderForm, payments, TransactionType.Authorization);
            var capturePayments = GetPaymentsByTransactionType(orderForm, payments, TransactionType.Capture);
            var salePayments = GetPaymentsByTransactionType(orderForm, payments, TransactionType.Sale);
            var refundPayments = GetPaymentsByTransactionType(orderForm, payments, TransactionType.Credit);

            // Example: a sale of 50, a capture of 30 and a credit of 20, all Processed and not
            // voided, give a captured total of 50 + 30 - 20 = 60. An authorization of 100 with
            // only 60 captured still adds 100 to the authorized total.
            orderForm.AuthorizedPaymentTotal = GetPaymentsTotalAmount(authPayments);
            orderForm.CapturedPaymentTotal = GetPaymentsTotalAmount(salePayments);
            orderForm.CapturedPaymentTotal += GetPaymentsTotalAmount(capturePayments);
            orderForm.CapturedPaymentTotal -= GetPaymentsTotalAmount(refundPayments);
        }

        public static IEnumerable<IPayment> GetPaymentsByTransactionType(this IOrderForm orderForm, IEnumerable<IPayment> payments, TransactionType transactionType)
        {
            foreach (var payment in payments.Where(x => x.HasTransactionType(transactionType)))
            {
                // Related payments come from orderForm.Payments rather than the payments argument,
                // and only Processed ones with the same TransactionID count. The candidate itself
                // is among them when it is Processed.
                var relatedPayments = orderForm.Payments
                        .Where(x => x.TransactionID == payment.TransactionID && PaymentStatusManager.GetPaymentStatus(x) == PaymentStatus.Processed)
                        .ToList();

                if (transactionType == TransactionType.Authorization)
                {
                    // A Processed Void that shares the transaction id removes the candidate.
                    if (!relatedPayments.Any(x => x.HasTransactionType(TransactionType.Void)))
                    {
                        if (relatedPayments.Any(x => x.HasTransactionType(TransactionType.Capture)))
                        {
                            // An authorization is returned only while its captures fall short of
                            // it. For example, authorized 100 with captures of 40 and 30 (sum 70)
                            // is returned; captures summing to 100 or more drop it.
                            if (relatedPayments.Where(x => x.HasTransactionType(TransactionType.Capture)).Sum(x => x.Amount) < payment.Amount)
                            {
                                yield return payment;
                            }
                        }
                        else
                        {
                            yield return payment;
                        }
                    }
                }
                else
                {
                    if (!relatedPayments.Any(x => x.HasTransactionType(TransactionType.Void)))
                    {
                        yield return payment;
                    }
                }
            }
        }

        private static decimal GetPaymentsTotalAmount(IEnumerable<IPayment> payments)
        {
            // Status is checked again here because candidates are not themselves required to be
            // Processed. Empty input sums to zero.
            var processed = payments.Where(x => PaymentStatusManager.GetPaymentStatus(x) == PaymentStatus.Processed);
            return processed.Sum(y => y.Amount);
        }

        public static PromotionInformation GetManualDiscount(this IOrderForm orderForm, string lineItemCode)
        {
            // Returns the first manual promotion that names the code, or null when none does;
            // later promotions for the same code are not looked at.
            return orderForm.Promotions.FirstOrDefault(p => p.DiscountType == DiscountType.Manual && p.Entries.Any(e => e.EntryCode == lineItemCode));
        }

        public static void AddManualDiscounts(this IOrderForm orderForm, string lineItemCode, decimal discountValue, string discountName)
        {
            PromotionInformation promotionInfo = new PromotionInformation
            {
                Name = discountName,
                Description = discountName,
                DiscountType = DiscountType.Manual,
                Entries = new List<PromotionInformationEntry> { new PromotionInformationEntry { EntryCode = lineItemCode, SavedAmount = discountValue } },
                OrderForm = new PromotionInformationOrderForm { SavedAmount = decimal.Zero }
            };
            // Each call appends a new promotion even if one already exists for the code, so
            // repeated calls add further entries. The order-form saved amount is set to zero.
            orderForm.Promotions.Add(promotionInfo);
        }

        public static void AddManualDiscounts(this IOrderForm orderForm, string lineItemCode, decimal discountValue, string discountName, string discountDescription)
        {
            PromotionInformation promotionInfo = new PromotionInformation
            {
                Name = discountName,
                Description = discountDescription,
                DiscountType = DiscountType.Manual,
                Entries = new List<PromotionInformationEntry> { new PromotionInformationEntry { EntryCode = lineItemCode, SavedAmount = discountValue } },
                OrderForm = new PromotionInformationOrderForm { SavedAmount = decimal.Zero }
            };
            // Works like the overload above, except that the description is given separately
            // instead of reusing the name.
            orderForm.Promotions.Add(promotionInfo);
        }

        /// <summary>
        /// Gets the return line items of every shipment of the return form.
        /// </summary>
        public static IEnumerable<IReturnLineItem> GetAllReturnLineItems(this IReturnOrderForm returnOrderForm)
        {
            // Line items that do not implement IReturnLineItem are skipped rather than causing an
            // error.
            return returnOrderForm.GetAllLineItems().OfType<IReturnLineItem>();
        }
    }
}
