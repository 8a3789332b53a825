/*
 * Extension methods that price and copy order line items. The pricing methods come in pairs: one
 * overload takes an explicit ILineItemCalculator and only forwards to it, and the other passes a
 * calculator that is resolved once from the service locator and then shared by every call in the
 * process. GetDiscountTotal does not use the calculator; it adds up the line item's own discount
 * values. CopyPropertiesFrom moves state field by field from one line item onto another. It also
 * copies the optional inventory, discount and tax data when both items expose them.
 */
using EPiServer.Commerce.Order.Internal;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Orders;
using System;

namespace EPiServer.Commerce.Order
{
    public static class ILineItemExtensions
    {
        /// <summary>
        /// Resolved the first time Value is read, not when the class loads, so the service locator
        /// must be configured before any overload without a calculator runs. After that the same
        /// instance is reused even if registrations change.
        /// </summary>
        private static readonly Lazy<ILineItemCalculator> LineItemCalculator = new Lazy<ILineItemCalculator>(
            () => ServiceLocator.Current.GetInstance<ILineItemCalculator>());

        public static Money GetExtendedPrice(this ILineItem lineItem, Currency currency) => GetExtendedPrice(lineItem, currency, LineItemCalculator.Value);
        public static Money GetExtendedPrice(this ILineItem lineItem, Currency currency, ILineItemCalculator calculator) => calculator.GetExtendedPrice(lineItem, currency);

        public static Money GetDiscountedPrice(this ILineItem lineItem, Currency currency) => GetDiscountedPrice(lineItem, currency, LineItemCalculator.Value);
        public static Money GetDiscountedPrice(this ILineItem lineItem, Currency currency, ILineItemCalculator calculator) => calculator.GetDiscountedPrice(lineItem, currency);

        public static LineItemPrices GetLineItemPrices(this ILineItem lineItem, Currency currency) => GetLineItemPrices(lineItem, currency, LineItemCalculator.Value);
        public static LineItemPrices GetLineItemPrices(this ILineItem lineItem, Currency currency, ILineItemCalculator calculator) => calculator.GetLineItemPrices(lineItem, currency);

        public static Money GetDiscountTotal(this ILineItem lineItem, Currency currency)
        {
            // Adds the entry-level and order-level discount values into one amount. For example,
            // an entry discount value of 5 and an order discount value of 3 give Money of 8. The
            // currency is only attached to the sum; nothing is converted.
            return new Money(lineItem.GetEntryDiscountValue() + lineItem.GetOrderDiscountValue(), currency);
        }

        public static Money GetSalesTax(this ILineItem lineItem, IMarket market, Currency currency, IOrderAddress shippingAddress) => GetSalesTax(lineItem, market, currency, shippingAddress, LineItemCalculator.Value);
        public static Money GetSalesTax(this ILineItem lineItem, IMarket market, Currency currency, IOrderAddress shippingAddress, ILineItemCalculator calculator) => calculator.GetSalesTax(lineItem, market, currency, shippingAddress);

        /// <summary>
        /// Overwrites the destination's fields with the source's and leaves the source unchanged.
        /// Neither argument may be null, because members of both are read or set directly.
        /// </summary>
        public static void CopyPropertiesFrom(this ILineItem destinationLineItem, ILineItem sourceLineItem)
        {
            destinationLineItem.DisplayName = sourceLineItem.DisplayName;
            destinationLineItem.PlacedPrice = sourceLineItem.PlacedPrice;
            destinationLineItem.Quantity = sourceLineItem.Quantity;
            destinationLineItem.ReturnQuantity = sourceLineItem.ReturnQuantity;
            destinationLineItem.IsInventoryAllocated = sourceLineItem.IsInventoryAllocated;
            destinationLineItem.InventoryTrackingStatus = sourceLineItem.InventoryTrackingStatus;
            destinationLineItem.IsGift = sourceLineItem.IsGift;
            destinationLineItem.TaxCategoryId = sourceLineItem.TaxCategoryId;
            // Runs before the interface-specific blocks below, so the explicit assignments that
            // follow replace any of those members that this call sets.
            destinationLineItem.CopyPropertiesWithOverwriteFrom(sourceLineItem);
            // Each optional group is copied only when both items implement the interface. If just
            // one does, the destination keeps its own values for that group.
            if (sourceLineItem is ILineItemInventory sourceLineItemInventory && destinationLineItem is ILineItemInventory destinationLineItemInventory)
            {
                destinationLineItemInventory.AllowBackordersAndPreorders = sourceLineItemInventory.AllowBackordersAndPreorders;
                destinationLineItemInventory.InStockQuantity = sourceLineItemInventory.InStockQuantity;
                destinationLineItemInventory.BackorderQuantity = sourceLineItemInventory.BackorderQuantity;
                destinationLineItemInventory.PreorderQuantity = sourceLineItemInventory.PreorderQuantity;
                destinationLineItemInventory.InventoryStatus = sourceLineItemInventory.InventoryStatus;
                destinationLineItemInventory.MaxQuantity = sourceLineItemInventory.MaxQuantity;
                destinationLineItemInventory.MinQuantity = sourceLineItemInventory.MinQuantity;
            }

            if (sourceLineItem is ILineItemDiscountAmount sourceLineItemDiscountAmount
                && destinationLineItem is ILineItemDiscountAmount destinationLineItemDiscountAmount)
            {
                destinationLineItemDiscountAmount.EntryAmount = sourceLineItemDiscountAmount.EntryAmount;
                destinationLineItemDiscountAmount.OrderAmount = sourceLineItemDiscountAmount.OrderAmount;
            }

            if (sourceLineItem is ILineItemCalculatedAmount sourceLineItemCalculatedAmount
                && destinationLineItem is ILineItemCalculatedAmount destinationLineItemCalculatedAmount)
            {
                // The up-to-date flag travels with the tax amount, so the destination reports the
                // same tax freshness as the source.
                destinationLineItemCalculatedAmount.SalesTax = sourceLineItemCalculatedAmount.SalesTax;
                destinationLineItemCalculatedAmount.IsSalesTaxUpToDate = sourceLineItemCalculatedAmount.IsSalesTaxUpToDate;
            }
        }
    }
}
