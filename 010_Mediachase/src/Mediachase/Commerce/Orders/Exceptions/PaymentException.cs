using System;

namespace Mediachase.Commerce.Orders.Exceptions
{
    /// <summary>
    /// Raised when a payment cannot be processed, either because the payment method is not set up
    /// right or because the payment provider refused or failed.
    /// </summary>
    [Serializable]
    public class PaymentException : Exception
    {
        /// <summary>
        /// What kind of fault stopped the payment.
        /// </summary>
        public enum ErrorType
        {
            /// <summary>
            /// The payment method or its settings are wrong or missing.
            /// </summary>
            ConfigurationError,

            /// <summary>
            /// The payment provider reported an error or could not be reached.
            /// </summary>
            ProviderError
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentException"/> class.
        /// </summary>
        /// <param name="type">The kind of fault.</param>
        /// <param name="code">The provider's error code, or an empty string.</param>
        /// <param name="message">The message.</param>
        public PaymentException(ErrorType type, string code, string message)
            : this(type, code, message, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentException"/> class.
        /// </summary>
        /// <param name="type">The kind of fault.</param>
        /// <param name="code">The provider's error code, or an empty string.</param>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The exception that caused this one.</param>
        public PaymentException(ErrorType type, string code, string message, Exception innerException)
            : base(message, innerException)
        {
            Type = type;
            Code = code;
        }

        /// <summary>
        /// Gets the kind of fault.
        /// </summary>
        public ErrorType Type { get; }

        /// <summary>
        /// Gets the provider's error code.
        /// </summary>
        public string Code { get; }
    }
}
