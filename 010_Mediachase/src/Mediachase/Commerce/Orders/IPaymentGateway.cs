using System.Collections.Generic;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// A payment provider plug-in working on the order classes.
    /// </summary>
    public interface IPaymentGateway
    {
        /// <summary>
        /// Gets or sets the settings of the payment method, by parameter name.
        /// </summary>
        IDictionary<string, string> Settings { get; set; }

        /// <summary>
        /// Processes the payment.
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <param name="message">Set to a message for the customer when processing fails.</param>
        /// <returns><c>true</c> if the payment was processed.</returns>
        bool ProcessPayment(Payment payment, ref string message);
    }
}
