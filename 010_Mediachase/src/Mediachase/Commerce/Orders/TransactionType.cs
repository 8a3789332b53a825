namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// The kinds of payment transaction. A payment keeps the member name as its TransactionType text.
    /// </summary>
    public enum TransactionType
    {
        /// <summary>
        /// Any other transaction, also what an unset transaction type reads as.
        /// </summary>
        Other,

        /// <summary>
        /// Reserves the amount without taking it.
        /// </summary>
        Authorization,

        /// <summary>
        /// Takes an amount reserved by an earlier authorization.
        /// </summary>
        Capture,

        /// <summary>
        /// Authorizes and captures at once.
        /// </summary>
        Sale,

        /// <summary>
        /// Gives back a captured or sold amount.
        /// </summary>
        Credit,

        /// <summary>
        /// Cancels an earlier transaction.
        /// </summary>
        Void,

        /// <summary>
        /// Captures an amount authorized outside the system.
        /// </summary>
        CaptureOnly
    }
}
