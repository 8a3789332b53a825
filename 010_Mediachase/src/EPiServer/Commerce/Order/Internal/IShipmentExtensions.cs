using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Mediachase.Commerce.Orders.Internal;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Extensions for <see cref="IShipment"/> interface.
    /// </summary>
    public static class IShipmentExtensions
    {
        private const string SkipCalculatingShippingRate = "@SkipCalculatingShippingRate";

        /// <summary>
        /// Caches of compiled accessors, filled by DiscountExpressionHandler through the ref
        /// arguments and shared by all shipments.
        /// </summary>
        private static Dictionary<string, Func<IShipmentDiscountAmount, decimal>> _propertyGetters;
        private static Dictionary<string, Action<IShipmentDiscountAmount, decimal>> _propertySetters;

        /// <summary>
        /// Function to map and Resolve function expression to dynamic form Discount Properties.
        /// </summary>
        public static decimal TryGetDiscountValue(this IShipment shipment,
                                                            Expression<Func<IShipmentDiscountAmount, decimal>> property)
            => DiscountExpressionHandler.TryGetDiscountValue(shipment, property, ref _propertyGetters);

        /// <summary>
        /// Get the shipment discount amount.
        /// </summary>
        public static decimal GetShipmentDiscount(this IShipment shipment) => (shipment as IShipmentDiscountAmount)?.ShipmentDiscount ?? decimal.Zero;

        /// <summary>
        /// Function to map and Set expression to dynamic form Discount Properties.
        /// </summary>
        public static void TrySetDiscountValue(this IShipment shipment,
                                                Expression<Func<IShipmentDiscountAmount, decimal>> property, decimal value)
            => DiscountExpressionHandler.TrySetDiscountValue(shipment, property, value, ref _propertySetters);

        /// <summary>
        /// set the shipment discount amount.
        /// </summary>
        public static void SetShipmentDiscount(this IShipment shipment, decimal value)
        {
            // Shipments that do not track a discount are left unchanged, so setting a value on
            // them has no effect.
            if (shipment is not IShipmentDiscountAmount discountAmount)
            {
                return;
            }
            discountAmount.ShipmentDiscount = value;
        }

        /// <summary>
        /// Add skip calculating shipping rate flag.
        /// </summary>
        public static void AddSkipCalculatingShippingRateFlag(this IShipment shipment)
        {
            // Does not write the flag again when it already reads true.
            if (shipment.ShouldSkipCalculatingShippingRate())
            {
                return;
            }

            shipment.Properties[SkipCalculatingShippingRate] = true;
        }

        /// <summary>
        /// Check if the shipment has a flag to skip calculating shipping rate
        /// </summary>
        public static bool ShouldSkipCalculatingShippingRate(this IShipment shipment)
        {
            // The flag counts only when its text parses as a boolean true; a missing key, null or
            // any other text gives false.
            bool.TryParse(shipment.Properties[SkipCalculatingShippingRate]?.ToString(), out var result);

            return result;
        }
    }
}
