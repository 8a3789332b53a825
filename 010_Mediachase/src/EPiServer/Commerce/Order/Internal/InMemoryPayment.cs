using EPiServer.Commerce.Storage;
using Mediachase.Commerce.Orders;
using System;
using System.Collections;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// A cache aside a DAL specific implementation record.
    /// The class is optimized for easy change detection by overriding set of every property.
    /// </summary>
    public class InMemoryPayment : IPayment, IExtendedProperties
    {
        /// <summary>
        /// Initializes a new record of <see cref="InMemoryPayment"/>
        /// </summary>
        public InMemoryPayment()
        {
            Properties = new Hashtable();
        }

        /// <summary>
        /// Initializes a new instance of this class based on <see cref="IPayment"/>.
        /// </summary>
        /// <param name="payment"></param>
        public InMemoryPayment(IPayment payment)
        {
            Amount = payment.Amount;
            AuthorizationCode = payment.AuthorizationCode;
            // The billing address is copied into its own instance, so later edits do not reach the
            // source payment.
            BillingAddress = payment.BillingAddress != null ? new InMemoryOrderAddress(payment.BillingAddress) : null;
            CustomerName = payment.CustomerName;
            ImplementationClass = payment.ImplementationClass;
            PaymentId = payment.PaymentId;
            PaymentMethodId = payment.PaymentMethodId;
            PaymentMethodName = payment.PaymentMethodName;
            PaymentType = payment.PaymentType;
            ProviderTransactionID = payment.ProviderTransactionID;
            Status = payment.Status;
            TransactionID = payment.TransactionID;
            TransactionType = payment.TransactionType;
            ValidationCode = payment.ValidationCode;
            Properties = new Hashtable(payment.Properties ?? new Hashtable());
        }

        public decimal Amount { get; set; }

        public string AuthorizationCode { get; set; }

        public IOrderAddress BillingAddress { get; set; }

        public string CustomerName { get; set; }

        /// <summary>
        /// Set only by the copy constructor; a payment made with the parameterless constructor
        /// keeps null here and 0 for PaymentId.
        /// </summary>
        public string ImplementationClass { get; }

        public int PaymentId { get; }

        public Guid PaymentMethodId { get; set; }

        public string PaymentMethodName { get; set; }

        public PaymentType PaymentType { get; set; }

        public string ProviderTransactionID { get; set; }

        public string Status { get; set; }

        public string TransactionID { get; set; }

        public string TransactionType { get; set; }

        public string ValidationCode { get; set; }

        public Hashtable Properties { get; }
    }
}
