/*
 * Collects the distinct, non-empty coupon codes applied to an order group. It reads them either
 * from form promotions or from discounts stored at form, shipment and line-item level, depending
 * on the feature switches.
 */
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Order;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Core.Features;
using Mediachase.Commerce.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.Orders.Managers
{
    /// <summary>
    /// Manager for IOrderGroup instances
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public static class OrderGroupCouponManager
    {
        private static Injected<IFeatureSwitch> _featureSwitch;

        public static IEnumerable<string> GetActiveCouponCodesFromOrderGroup(OrderGroup orderGroup)
        {
            return GetActiveCouponCodes(orderGroup);
        }

        /// <summary>
        /// Gets the distinct coupon codes used in the order group.
        /// </summary>
        public static IEnumerable<string> GetActiveCouponCodes(IOrderGroup orderGroup)
        {
            if (orderGroup == null)
            {
                throw new ArgumentNullException(nameof(orderGroup));
            }

            // If either serialized carts or the vNext workflow is enabled, codes come only from
            // each form's promotion records.
            if (_featureSwitch.Service.IsSerializedCartsEnabled() || _featureSwitch.Service.IsVNextWorkflowEnabled())
            {
                return orderGroup.Forms
                    .SelectMany(f => f.Promotions)
                    .Select(p => p.CouponCode)
                    .Where(couponCode => !string.IsNullOrEmpty(couponCode))
                    .Distinct();
            }

            // Otherwise the argument must be a concrete OrderGroup. Any other IOrderGroup
            // implementation makes this cast throw InvalidCastException.
            var orderForms = ((OrderGroup)orderGroup).OrderForms.ToArray();
            var shipments = orderForms.SelectMany(x => x.Shipments.ToArray());
            var lineItems = orderForms.SelectMany(x => x.LineItems.ToArray());

            // Form, shipment and line-item discounts are merged before filtering. For example,
            // code "A" on a form and again on a line item is returned once. The query runs lazily,
            // only when the caller enumerates it.
            return orderForms.SelectMany(x => x.Discounts.Cast<Discount>())
                             .Concat(shipments.SelectMany(x => x.Discounts.Cast<Discount>()))
                             .Concat(lineItems.SelectMany(x => x.Discounts.Cast<Discount>()))
                             .Select(x => x.DiscountCode)
                             .Where(x => !string.IsNullOrEmpty(x))
                             .Distinct();
        }
    }
}
