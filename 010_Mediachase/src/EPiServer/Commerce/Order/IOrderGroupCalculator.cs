using Mediachase.Commerce;

namespace EPiServer.Commerce.Order
{

    /// <summary>
    /// Contains methods for calculating the order group amounts.
    /// </summary>
    public interface IOrderGroupCalculator
    {
        /// <summary>
        /// Gets the whole order group total.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <returns>Total.</returns>
        Money GetTotal(IOrderGroup orderGroup);

        /// <summary>
        /// Gets the whole order group subtotal, which is sum of order forms subtotal.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <returns>SubTotal.</returns>
        Money GetSubTotal(IOrderGroup orderGroup);

        /// <summary>
        /// Gets the whole order group handling fee.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <returns>HandlingTotal.</returns>
        Money GetHandlingTotal(IOrderGroup orderGroup);

        /// <summary>
        /// Gets the whole order group shipping subtotal, which is sum of order forms shipping subtotal.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <returns>ShippingSubTotal.</returns>
        Money GetShippingSubTotal(IOrderGroup orderGroup);

        /// <summary>
        /// Gets the whole order group discount amount, which is sum of order forms discount amount.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <returns>OrderDiscountTotal.</returns>
        Money GetOrderDiscountTotal(IOrderGroup orderGroup);

        /// <summary>
        /// Calculates the totals of an order group.
        /// This includes the sum of line item prices and prices for all shipments.
        /// </summary>
        /// <param name="orderGroup">Order group to calculate totals of</param>
        /// <returns>OrderGroupTotals for the specified order group</returns>
        OrderGroupTotals GetOrderGroupTotals(IOrderGroup orderGroup);

        /// <summary>
        /// Gets the whole order group tax amount with the specified market.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <returns>Tax total.</returns>
        Money GetTaxTotal(IOrderGroup orderGroup);
    }
}
