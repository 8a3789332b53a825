namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// The processing states of a payment. A payment keeps the member name as its Status text.
    /// </summary>
    public enum PaymentStatus
    {
        /// <summary>
        /// Not processed yet; also what an unset status reads as.
        /// </summary>
        Pending,

        /// <summary>
        /// Processed.
        /// </summary>
        Processed,

        /// <summary>
        /// Processing failed.
        /// </summary>
        Failed
    }
}
