using System;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Factory for creating order objects.
    /// </summary>
    public interface IOrderFactory
    {
        /// <summary>
        /// Creates the cart.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        /// <param name="name">The name.</param>
        /// <returns>Created cart instance.</returns>
        ICart CreateCart(Guid customerId, string name);

        /// <summary>
        /// Creates the purchase order.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        /// <returns>Created purchase order instance.</returns>
        IPurchaseOrder CreatePurchaseOrder(Guid customerId);

        /// <summary>
        /// Creates the payment plan.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        /// <param name="name">The name.</param>
        /// <returns>Created payment plan instance.</returns>
        IPaymentPlan CreatePaymentPlan(Guid customerId, string name);

        /// <summary>
        /// Creates the order form.
        /// </summary>
        /// <returns>Created order form instance.</returns>
        IOrderForm CreateOrderForm();

        /// <summary>
        /// Creates the shipment.
        /// </summary>
        /// <returns>Created shipment instance.</returns>
        IShipment CreateShipment();

        /// <summary>
        /// Creates the line item.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns>Created line item instance.</returns>
        ILineItem CreateLineItem(string code);

        /// <summary>
        /// Creates the order address.
        /// </summary>
        /// <returns>Created order address instance.</returns>
        IOrderAddress CreateOrderAddress();

        /// <summary>
        /// Creates the payment.
        /// </summary>
        /// <returns>Created payment instance.</returns>
        IPayment CreatePayment();

        /// <summary>
        /// Creates the card payment.
        /// </summary>
        /// <returns>Created card payment instance.</returns>
        ICreditCardPayment CreateCardPayment();

        /// <summary>
        /// Creates the tax value.
        /// </summary>
        /// <returns>Created tax value instance.</returns>
        ITaxValue CreateTaxValue();
    }
}
