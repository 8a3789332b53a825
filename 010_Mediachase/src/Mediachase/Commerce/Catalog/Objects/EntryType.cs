using System;
using System.Diagnostics.CodeAnalysis;

namespace Mediachase.Commerce.Catalog.Objects
{
    /// <summary>
    /// These are string constants, not an enum, so entry types outside this list can still be
    /// stored. Each value equals its member name, so nameof and the constant give the same text.
    /// Const fields are not instance data, so serializing this class writes none of these values.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Product")]
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", MessageId = "Package")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Long")]
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    [Serializable]
    public class EntryType
    {
        /// <summary>
        /// Product entry
        /// </summary>
        public const string Product = "Product";
        /// <summary>
        /// Product variation entry
        /// </summary>
        public const string Variation = "Variation";
        /// <summary>
        /// Package entry, where all items in the package is defined
        /// </summary>
        public const string Package = "Package";
        /// <summary>
        /// A bundle of product that the customer can configure
        /// and which is sold at a common price for the combination of products
        /// </summary>
        public const string Bundle = "Bundle";
        /// <summary>
        /// This entry defines that there is a product containing variable quantity of
        /// product variations or other products
        /// </summary>
        public const string DynamicPackage = "DynamicPackage";
    }
}
