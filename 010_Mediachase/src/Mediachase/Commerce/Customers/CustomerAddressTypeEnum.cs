using System;

namespace Mediachase.Commerce.Customers
{
    /// <summary>
    /// Customer address type
    /// </summary>
    [Flags]
    public enum CustomerAddressTypeEnum
    {
        /// <summary>
        /// Public
        /// </summary>
        Public = 0x01,
        /// <summary>
        /// Shipping
        /// </summary>
        Shipping = 0x02,
        /// <summary>
        /// Billing
        /// </summary>
        Billing = 0x04,
    }
}
