namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// The kinds of payment.
    /// </summary>
    public enum PaymentType
    {
        /// <summary>
        /// Paid by credit card.
        /// </summary>
        CreditCard,

        /// <summary>
        /// Paid against an invoice.
        /// </summary>
        Invoice,

        /// <summary>
        /// Any other way of paying.
        /// </summary>
        Other,

        /// <summary>
        /// Paid with the value of returned items, for an exchange order.
        /// </summary>
        Exchange
    }
}
