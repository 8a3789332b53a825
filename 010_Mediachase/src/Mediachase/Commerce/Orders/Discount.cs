using System;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// The base of the discounts given on an order form, a shipment or a line item.
    /// </summary>
    [Serializable]
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public abstract class Discount
    {
        /// <summary>
        /// Gets or sets the discount id.
        /// </summary>
        public int DiscountId { get; set; }

        /// <summary>
        /// Gets or sets the coupon code the discount was given for, or null.
        /// </summary>
        public string DiscountCode { get; set; }

        /// <summary>
        /// Gets or sets the discount name.
        /// </summary>
        public string DiscountName { get; set; }

        /// <summary>
        /// Gets or sets the message shown to the customer.
        /// </summary>
        public string DisplayMessage { get; set; }

        /// <summary>
        /// Gets or sets the amount taken off.
        /// </summary>
        public decimal DiscountAmount { get; set; }

        /// <summary>
        /// Gets or sets the value of the discount, an amount or a percentage.
        /// </summary>
        public decimal DiscountValue { get; set; }

        /// <summary>
        /// Copies the discount.
        /// </summary>
        internal Discount Copy()
        {
            return (Discount)MemberwiseClone();
        }
    }
}
