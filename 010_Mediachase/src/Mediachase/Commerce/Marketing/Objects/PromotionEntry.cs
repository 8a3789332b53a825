using System;

namespace Mediachase.Commerce.Marketing.Objects
{
    /// <summary>
    /// A catalog entry as the legacy promotion engine evaluates it: the catalogs and nodes it
    /// belongs to, its code, its price and the quantity being bought.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class PromotionEntry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PromotionEntry"/> class.
        /// </summary>
        /// <param name="catalogNames">The catalog names, separated by semicolons.</param>
        /// <param name="catalogNodeCodes">The catalog node codes, separated by semicolons.</param>
        /// <param name="catalogEntryCode">The catalog entry code.</param>
        /// <param name="basePrice">The price of one item.</param>
        public PromotionEntry(string catalogNames, string catalogNodeCodes, string catalogEntryCode, decimal basePrice)
        {
            CatalogNames = catalogNames;
            CatalogNodeCodes = catalogNodeCodes;
            CatalogEntryCode = catalogEntryCode;
            BasePrice = basePrice;
        }

        /// <summary>Gets the catalog names, separated by semicolons.</summary>
        public string CatalogNames { get; }

        /// <summary>Gets the catalog node codes, separated by semicolons.</summary>
        public string CatalogNodeCodes { get; }

        /// <summary>Gets the catalog entry code.</summary>
        public string CatalogEntryCode { get; }

        /// <summary>Gets the price of one item.</summary>
        public decimal BasePrice { get; }

        /// <summary>Gets or sets the quantity being bought.</summary>
        public decimal Quantity { get; set; }
    }
}
