namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Gets or sets the discount amount of a <c>ILineItem</c>.
    /// </summary>
    public interface ILineItemDiscountAmount
    {
        /// <summary>
        /// Gets or sets the line item discount amount.
        /// </summary>
        decimal EntryAmount { get; set; }

        /// <summary>
        /// Gets or sets the order level discount amount. This prevents the line item total 
        /// for being negative due to discounts applied to a line item rather than 
        /// the entire cart.
        /// </summary>
        decimal OrderAmount { get; set; }
    }
}
