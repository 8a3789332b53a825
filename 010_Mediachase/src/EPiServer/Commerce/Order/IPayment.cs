using System;
using Mediachase.Commerce.Orders;
using EPiServer.Commerce.Storage;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Represents information required for payment transaction.
    /// </summary>
    public interface IPayment : IExtendedProperties
    {
        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        /// <value>The amount.</value>
        decimal Amount { get; set; }

        /// <summary>
        /// Gets or sets the authorization code.
        /// </summary>
        /// <value>The authorization code.</value>
        string AuthorizationCode { get; set; }

        /// <summary>
        /// Gets or sets the billing address.
        /// </summary>
        /// <value>The billing address.</value>
        IOrderAddress BillingAddress { get; set; }

        /// <summary>
        /// Gets or sets the name of the customer.
        /// </summary>
        /// <value>The name of the customer.</value>
        string CustomerName { get; set; }

        /// <summary>
        /// Gets the implementation class.
        /// </summary>
        /// <value>The implementation class.</value>
        string ImplementationClass { get; }

        /// <summary>
        /// Gets the payment id.
        /// </summary>
        /// <value>The payment id.</value>
        int PaymentId { get; }

        /// <summary>
        /// Gets or sets the PaymentMethodId id.
        /// </summary>
        /// <value>The PaymentMethodId id.</value>
        Guid PaymentMethodId { get; set; }

        /// <summary>
        /// Gets or sets the name of the payment method.
        /// </summary>
        /// <value>The name of the payment method.</value>
        string PaymentMethodName { get; set; }

        /// <summary>
        /// Gets or sets the type of the payment.
        /// </summary>
        /// <value>The type of the payment.</value>
        PaymentType PaymentType { get; set; }

        /// <summary>
        /// Gets or sets the PROVIDER payment tran ID.
        /// </summary>
        /// <value>The PROVIDER payment tran ID.</value>
        string ProviderTransactionID { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        string Status { get; set; }

        /// <summary>
        /// Gets or sets the transaction ID.
        /// </summary>
        /// <value>The transaction ID.</value>
        string TransactionID { get; set; }

        /// <summary>
        /// Gets or sets the type of the transaction. For example, Verify, Sale or Credit.
        /// </summary>
        /// <value>The type of the transaction.</value>
        string TransactionType { get; set; }

        /// <summary>
        /// Gets or sets the validation code.
        /// </summary>
        /// <value>The validation code.</value>
        string ValidationCode { get; set; }
    }
}
