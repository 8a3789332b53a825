using Mediachase.Commerce.Catalog;

namespace Mediachase.Commerce.Pricing
{
    /// <summary>
    /// Used as a key in the IDictionary to retrieve information about
    /// given quantity.
    /// </summary>
    public class CatalogKeyAndQuantity
    {
        /// <summary>
        /// Gets the code of entry.
        /// </summary>
        /// <value>The code of entry.</value>
        public CatalogKey CatalogKey { get; set; }

        /// <summary>
        /// Gets the quantity of the given entry.
        /// </summary>
        /// <value>The quantity of the entry.</value>
        public decimal Quantity { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogKeyAndQuantity"/> class.
        /// </summary>
        /// <param name="catalogEntryKey">The entry code.</param>
        /// <param name="quantity">The quantity.</param>
        public CatalogKeyAndQuantity(CatalogKey catalogEntryKey, decimal quantity)
        {
            // Neither value is checked. Equals and GetHashCode are not overridden, so a dictionary
            // lookup only matches this same instance, not another with equal values.
            CatalogKey = catalogEntryKey;
            Quantity = quantity;
        }
    }
}
