using Mediachase.Commerce.Orders.Internal;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace EPiServer.Commerce.Order.Internal
{
    public static class ILineItemExtensions
    {
        /// <summary>
        /// Discount amounts are rounded to this many decimal places; for example 1.2345678905
        /// becomes 1.234567891 when the midpoint is rounded away from zero.
        /// </summary>
        private static readonly int _scalePreciseNumber = 9;
        /// <summary>
        /// These caches are filled lazily by the handler through ref and shared by all callers;
        /// they are not synchronized.
        /// </summary>
        private static Dictionary<string, Func<ILineItemDiscountAmount, decimal>> _propertyGetters;
        private static Dictionary<string, Action<ILineItemDiscountAmount, decimal>> _propertySetters;


        /// <summary>
        /// Try to get value of the passed property
        /// </summary>
        /// <param name="lineItem"></param>
        /// <param name="property"></param>
        /// <returns>If the passed line item is null, return 0. Return values of the passed property on the line item.
        /// If getter function can not be constructed or the value is null it returns 0</returns>
        public static decimal TryGetDiscountValue(this ILineItem lineItem, Expression<Func<ILineItemDiscountAmount, decimal>> property)
        {
            return DiscountExpressionHandler.TryGetDiscountValue(lineItem, property, ref _propertyGetters);
        }

        /// <summary>
        /// Returns value of EntryDiscountAmount property on the passed line item if it is assignable form ILineItemDiscountAmount.
        /// Returns 0 if the line item is null or not assignable form ILineItemDiscountAmount.
        /// </summary>
        /// <param name="lineItem"></param>
        /// <returns>if the passed line item is null then returns 0 else if the value of EntryDiscountAmount is 
        /// null returns 0 else return EntryDiscountAmount value</returns>
        public static decimal GetEntryDiscountValue(this ILineItem lineItem)
        {
            // Line items that do not carry discount amounts, and null line items, read as zero.
            return (lineItem as ILineItemDiscountAmount)?.EntryAmount ?? decimal.Zero;
        }

        /// <summary>
        /// Returns value of OrderDiscountAmount property on the passed line item if it is assignable form ILineItemDiscountAmount.
        /// Returns 0 if the line item is null or not assignable form ILineItemDiscountAmount.
        /// </summary>
        /// <param name="lineItem"></param>
        /// <returns>if the passed line item is null then returns 0 else if the value of OrderDiscountAmount is 
        /// null returns 0 else return OrderDiscountAmount value</returns>
        public static decimal GetOrderDiscountValue(this ILineItem lineItem)
        {
            return (lineItem as ILineItemDiscountAmount)?.OrderAmount ?? decimal.Zero;
        }

        /// <summary>
        /// Try to set value of the passed property on the passed line item
        /// </summary>
        /// <param name="property"></param>
        /// <param name="lineItem">There is nothing to do if the line item is null</param>
        /// <returns>If value is non nullable type or the passed property is not a simple property then
        /// it does nothing. Rounds decimal values to 9 decimal places with mid point away from zero
        /// then try to set rounded value on the passed property. If setter function can not be constructed, 
        /// it also does nothing.</returns>
        public static void TrySetDiscountValue(this ILineItem lineItem, Expression<Func<ILineItemDiscountAmount, decimal>> property, decimal value)
        {
            DiscountExpressionHandler.TrySetDiscountValue(lineItem, property, value, ref _propertySetters);
        }

        /// <summary>
        /// Set value of EntryDiscountAmount property on the passed line item if it is assignable from ILineItemDiscountAmount.
        /// Round value to 9 decimal places with mid point away from zero.
        /// </summary>
        /// <param name="lineItem">If the passed line item is null, do nothing</param>
        /// <param name="value"></param>
        public static void SetEntryDiscountValue(this ILineItem lineItem, decimal value)
        {
            // A line item without discount amounts is skipped silently, and so is a null one,
            // since the pattern match fails.
            if (!(lineItem is ILineItemDiscountAmount amount))
            {
                return;
            }

            amount.EntryAmount = decimal.Round(value, _scalePreciseNumber, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Set value of OrderDiscountAmount property on the passed line item if it is assignable from ILineItemDiscountAmount.
        /// Round value to 9 decimal places with mid point away from zero.
        /// </summary>
        /// <param name="lineItem">If the passed line item is null, do nothing</param>
        /// <param name="value"></param>
        public static void SetOrderDiscountValue(this ILineItem lineItem, decimal value)
        {
            if (!(lineItem is ILineItemDiscountAmount amount))
            {
                return;
            }

            amount.OrderAmount = decimal.Round(value, _scalePreciseNumber, MidpointRounding.AwayFromZero);
        }
    }
}
