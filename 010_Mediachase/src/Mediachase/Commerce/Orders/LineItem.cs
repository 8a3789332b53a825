namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// Provides functionality used for line items
    /// </summary>
    public interface ILineItem
    {
        /// <summary>
        /// Gets the line item ID.
        /// </summary>
        /// <value>The line item ID.</value>
        int LineItemId { get; }

        /// <summary>
        /// Gets the code.
        /// </summary>
        /// <value>The code.</value>
        string Code { get; }

        /// <summary>
        /// Gets the placed price.
        /// </summary>
        /// <value>The placed price.</value>
        decimal PlacedPrice { get; }

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        /// <value>The quantity.</value>
        decimal Quantity { get; set; }

        /// <summary>
        /// Gets or sets the line item discount amount.
        /// </summary>
        /// <value>The line item discount amount.</value>
        decimal LineItemDiscountAmount { get; set; }

        /// <summary>
        /// Gets or sets the order level discount amount.
        /// </summary>
        /// <value>The order level discount amount.</value>
        decimal OrderLevelDiscountAmount { get; set; }

        /// <summary>
        /// Gets or sets the free quantity.
        /// </summary>
        /// <value>The free quantity.</value>
        decimal FreeQuantity { get; set; }
    }

    /// <summary>
    /// Provides functionality to calculate extended display prices for line items.
    /// </summary>
    public interface ILineItemCalculator
    {
        /// <summary>
        /// Gets the extended price of a line item, e.g. the final price based on quantity and any discounts.
        /// </summary>
        /// <param name="lineItem">The line item which will be used to calculate the extended price.</param>
        /// <param name="currency">The currency which the extended price should be formatted relative to.</param>
        Money GetExtendedPrice(ILineItem lineItem, Currency currency);

        /// <summary>
        /// Gets the unit price with any discounts applied.
        /// </summary>
        /// <param name="lineItem">The line item which will be used to calculate the extended price.</param>
        /// <param name="currency">The currency which the extended price should be formatted relative to.</param>
        Money GetDiscountedUnitPrice(ILineItem lineItem, Currency currency);
    }
}
