using Mediachase.Commerce.Orders;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Credit card payment information.
    /// </summary>
    [System.Obsolete("Consider using PCI compliant alternatives for storing credit card data. More information can be found at https://www.pcisecuritystandards.org/")] 
    public interface ICreditCardPayment : IPayment
    {
        /// <summary>
        /// Gets the type of the card.
        /// </summary>
        string CardType { get; set; }

        /// <summary>
        /// Gets the credit card number.
        /// </summary>
        string CreditCardNumber { get; set; }

        /// <summary>
        /// Gets the credit card security code.
        /// </summary>
        /// <remarks>
        /// Stored temporary, after first processing it will be cleared.
        /// </remarks>
        string CreditCardSecurityCode { get; set; }

        /// <summary>
        /// Gets the expiration month.
        /// </summary>
        /// <remarks>
        /// Stored temporary, after first processing it will be cleared.
        /// </remarks>
        int ExpirationMonth { get; set; }

        /// <summary>
        /// Gets the expiration year.
        /// </summary>
        /// <remarks>
        /// Stored temporary, after first processing it will be cleared.
        /// </remarks>
        int ExpirationYear { get; set; }

        /// <summary>
        /// Gets or sets the provider payment id.
        /// </summary>
        string ProviderPaymentId { get; set; }

        /// <summary>
        /// Gets the type of the payment.
        /// </summary>
        PaymentType PaymentType { get; }
    }
}
