using System;
using System.Runtime.Serialization;

namespace Mediachase.Commerce.Pricing
{
    /// <summary>
    /// This class is immutable.
    /// </summary>
    [DataContract]
    public class CustomerPricing : IEquatable<CustomerPricing>
	{
        /// <summary>
        /// A static property containing an instance for the AllCustomers type.
        /// </summary>
        public static readonly CustomerPricing AllCustomers = new CustomerPricing(CustomerPricing.PriceType.AllCustomers, string.Empty);

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerPricing"/> class.
        /// </summary>
        public CustomerPricing()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerPricing"/> class.
        /// </summary>
        /// <param name="priceTypeId">The price type.</param>
        /// <param name="priceCode">The price code.</param>
        public CustomerPricing(PriceType priceTypeId, string priceCode)
        {
            PriceTypeId = priceTypeId;
            // A null code becomes empty, so null and empty codes give equal instances.
            PriceCode = priceCode ?? string.Empty;
        }

        /// <summary>
        /// Gets the price type id.
        /// </summary>
        public PriceType PriceTypeId { get; }

        /// <summary>
        /// Gets the customer identifier.
        /// </summary>
        public string PriceCode { get; }

        public bool Equals(CustomerPricing other)
        {
            // Type and code must both match; the code comparison is ordinal and case-sensitive.
            return other != null && (PriceTypeId == other.PriceTypeId && PriceCode == other.PriceCode);
        }

        public override bool Equals(object obj)
        {
            var pricing = obj as CustomerPricing;
            return pricing != null && Equals(pricing);
        }

        public override int GetHashCode()
        {
            // Equal instances share type and code, so they share this hash. Example: PriceGroup
            // adds 2 to three times the code's hash. The ?? covers the null PriceCode left by the
            // parameterless constructor.
            return (3 * (PriceCode ?? string.Empty).GetHashCode()) + (int)(PriceTypeId);
        }

        public static bool operator ==(CustomerPricing objA, CustomerPricing objB)
        {
            // The same reference, including both null, counts as equal before any null check.
            if (ReferenceEquals(objA, objB))
            {
                return true;
            }

            if (objA is null || objB is null)
            {
                return false;
            }

            return objA.Equals(objB);
        }

        public static bool operator !=(CustomerPricing objA, CustomerPricing objB)
        {
            return !(objA == objB);
        }

        /// <summary>
        /// Different types of price codes which determine for which group of customers a price is valid.
        /// Note: Do not change the numerical value for types without changing the DB as well
        /// </summary>
        public enum PriceType
        {
            /// <summary>
            /// Pricing valid for all customer
            /// </summary>
            AllCustomers = 0,

            /// <summary>
            /// Pricing valid for a specific user
            /// </summary>
            UserName = 1,

            /// <summary>
            /// Pricing valid for users in a specific Price Group
            /// </summary>
            PriceGroup = 2
        }
    }
}
