using Mediachase.Commerce;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Contains methods for calculating the order form amounts.
    /// </summary>
    public interface IOrderFormCalculator
    {
        /// <summary>
        /// Calculate order form total amount. Including orderform level amounts and shipment amounts.
        /// </summary>
        /// <param name="orderForm">The order.</param>
        /// <param name="market">The market.</param>
        /// <param name="currency">The currency.</param>
        /// <returns>Total order amount.</returns>
        Money GetTotal(IOrderForm orderForm, IMarket market, Currency currency);

        /// <summary>
        /// Calculate the sum of order form's line items extended price. Note that nothing
        /// from order form and shipment is included.
        /// </summary>
        /// <param name="orderForm">The order form.</param>
        /// <param name="currency">The currency.</param>
        /// <returns>Sub total.</returns>
        Money GetSubTotal(IOrderForm orderForm, Currency currency);

        /// <summary>
        /// Calculate the sum of order form's handling amount, including order form level and shipments.
        /// </summary>
        /// <param name="orderForm">The order form.</param>
        /// <param name="currency">The currency.</param>
        /// <returns>Hanling total.</returns>
        Money GetHandlingTotal(IOrderForm orderForm, Currency currency);

        /// <summary>
        /// Calculate sum of all shipments' subtotal of the order form. The subtotal includes sum of the shipping cost of
        /// all shipments, and handling cost of order form and all shipments, and tax cost of all shipments.
        /// </summary>
        /// <param name="orderForm">The order form.</param>
        /// <param name="market">The market.</param>
        /// <param name="currency">The currency.</param>
        /// <returns>Shipping total.</returns>
        Money GetShippingSubTotal(IOrderForm orderForm, IMarket market, Currency currency);

        /// <summary>
        /// Calculate the sum of line items total discount amount and order form discount amount.
        /// </summary>
        /// <param name="orderForm">The order form.</param>
        /// <param name="currency">The currency.</param>
        /// <returns>Order discount amount.</returns>
        Money GetDiscountTotal(IOrderForm orderForm, Currency currency);

        /// <summary>
        /// Calculates the totals of an order form.
        /// This includes the sum of line item prices and prices for all shipments.
        /// </summary>
        /// <param name="orderForm">Order form to calculate totals of</param>
        /// <param name="market">The market to use for the calculation</param>
        /// <param name="currency">Currency to use for the calculation</param>
        /// <returns>OrderFormTotals for the specified order form</returns>
        OrderFormTotals GetOrderFormTotals(IOrderForm orderForm, IMarket market, Currency currency);

        /// <summary>
        /// Gets the shipment tax amount with specified market.
        /// </summary>
        /// <param name="orderForm">The order.</param>
        /// <param name="market">The market.</param>
        /// <param name="currency">The currency.</param>
        /// <returns>Shipping tax.</returns>
        Money GetTaxTotal(IOrderForm orderForm, IMarket market, Currency currency);
    }
}
