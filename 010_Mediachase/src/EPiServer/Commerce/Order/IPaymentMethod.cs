using System;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// A way of paying offered at checkout, which makes the payments paid that way.
    /// </summary>
    public interface IPaymentMethod
    {
        /// <summary>
        /// Gets the id of the payment method.
        /// </summary>
        Guid PaymentMethodId { get; }

        /// <summary>
        /// Gets the name of the payment method.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the description of the payment method.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the system keyword that identifies the payment method.
        /// </summary>
        string SystemKeyword { get; }

        /// <summary>
        /// Creates a payment of the amount for the order group.
        /// </summary>
        IPayment CreatePayment(decimal amount, IOrderGroup orderGroup);

        /// <summary>
        /// Checks the data entered for the payment.
        /// </summary>
        bool ValidateData();
    }
}
