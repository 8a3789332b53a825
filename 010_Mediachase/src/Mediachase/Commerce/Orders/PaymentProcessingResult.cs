namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// The outcome of processing a payment with an <see cref="IPaymentPlugin"/>.
    /// </summary>
    public class PaymentProcessingResult
    {
        private PaymentProcessingResult(bool isSuccessful, string message)
        {
            IsSuccessful = isSuccessful;
            Message = message;
        }

        /// <summary>
        /// Gets a value indicating whether the payment was processed.
        /// </summary>
        public bool IsSuccessful { get; }

        /// <summary>
        /// Gets the message of the processing.
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// Creates the result of a processed payment.
        /// </summary>
        /// <param name="message">The message.</param>
        public static PaymentProcessingResult CreateSuccessfulResult(string message)
        {
            return new PaymentProcessingResult(true, message);
        }
    }
}
