using System;
using System.Diagnostics.CodeAnalysis;

namespace Mediachase.Commerce.Catalog.Objects
{
    /// <summary>
    /// These are string constants, not an enum. A relation type stored as any other string still
    /// loads. Changing a value changes which stored text it matches.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Product")]
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", MessageId = "Package")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Long")]
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    [Serializable]
    public class EntryRelationType
    {
        /// <summary>
        /// The entry contains relation to product variations
        /// </summary>
        public const string ProductVariation = "ProductVariation";
        /// <summary>
        /// The entry contains relation to package entries
        /// </summary>
        public const string PackageEntry = "PackageEntry";
        /// <summary>
        /// The entry contains relation to bundle entries
        /// </summary>
        public const string BundleEntry = "BundleEntry";
    }
}
