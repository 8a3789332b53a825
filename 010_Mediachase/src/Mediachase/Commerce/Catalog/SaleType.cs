using System;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Defines the type of a sale price.
    /// </summary>
    [Obsolete("This class is not used any more. Will remain at least until November 2016.")]
    public static class SaleType
    {
        /// <summary>
        /// Returns the key of the sale type which has the specified value.
        /// </summary>
        /// <param name="value">The value of the sale type.</param>
        /// <returns>The key of the sale type.</returns>
        public static string GetKey(int value)
        {
            // Scans the configured sale price types in order and returns the key of the first one
            // with this value.
            foreach (SalePriceTypeDefinition type in CatalogConfiguration.Instance.SalePriceTypes)
            { if (type.Value == value) return type.Key; }
			// Reached when no configured type has the value, including when none are configured.
			return string.Empty;
        }

        /// <summary>
        /// Enumeration representing the IDs of the predefined sale price types.
        /// </summary>
        [Flags]
        public enum TypeKey
        {
            /// <summary>
            /// Represents the AllCustomers enumeration member.
            /// </summary>
            AllCustomers = 0,

            /// <summary>
            /// Represents the Customer enumeration member.
            /// </summary>
            Customer = 1,

            /// <summary>
            /// Represents the CustomerPriceGroup enumeration member.
            /// </summary>
            CustomerPriceGroup = 2
        }
    }
}
