namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// How much sensitive payment data (such as card numbers) is kept with an order.
    /// </summary>
    public enum SensitiveDataPersistance
    {
        /// <summary>
        /// Only part of the data is kept, such as the last digits of a card number.
        /// </summary>
        Partial
    }
}
