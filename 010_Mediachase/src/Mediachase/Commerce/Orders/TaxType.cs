namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// What a tax applies to.
    /// </summary>
    public enum TaxType
    {
        /// <summary>
        /// Tax on the items sold.
        /// </summary>
        SalesTax,

        /// <summary>
        /// Tax on the shipping cost.
        /// </summary>
        ShippingTax
    }
}
