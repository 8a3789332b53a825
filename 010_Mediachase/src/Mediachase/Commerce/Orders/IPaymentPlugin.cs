using EPiServer.Commerce.Order;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// A payment provider plug-in working on the order abstractions.
    /// </summary>
    public interface IPaymentPlugin
    {
        /// <summary>
        /// Processes a payment of an order group.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <param name="payment">The payment.</param>
        /// <returns>Whether it succeeded, with a message.</returns>
        PaymentProcessingResult ProcessPayment(IOrderGroup orderGroup, IPayment payment);
    }
}
