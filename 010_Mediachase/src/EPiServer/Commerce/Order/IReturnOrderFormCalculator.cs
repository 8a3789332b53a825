using Mediachase.Commerce;

namespace EPiServer.Commerce.Order
{ 
    /// <summary>
    /// Contains methods for calculating return order form prices.
    /// </summary>
    public interface IReturnOrderFormCalculator
    {
        /// <summary>
        /// Calculate the whole return order total.
        /// </summary>
        /// <param name="returnOrderForm">The return order form.</param>
        /// <param name="market">The market.</param>
        /// <param name="currency">The currency.</param>
        /// <returns>Line item return total.</returns>
        Money GetTotal(IReturnOrderForm returnOrderForm, IMarket market, Currency currency);

        /// <summary>
        /// Gets the total of return order's sub total.
        /// </summary>
        /// <param name="returnOrderForm">The return order form.</param>
        /// <param name="currency">The currency.</param>
        /// <returns>Sub total.</returns>
        Money GetSubTotal(IReturnOrderForm returnOrderForm, Currency currency);

        /// <summary>
        /// Gets the total of return order's handling cost.
        /// </summary>
        /// <param name="returnOrderForm">The return order form.</param>
        /// <param name="currency">The currency.</param>
        /// <returns>Hanling total.</returns>
        Money GetHandlingTotal(IReturnOrderForm returnOrderForm, Currency currency);

        /// <summary>
        /// Gets the total of return order's discount amount. This includes both return order form level and line item level discount amount.
        /// </summary>
        /// <param name="returnOrderForm">The return order form.</param>
        /// <param name="currency">The currency.</param>
        /// <returns>Order discount amount.</returns>
        Money GetOrderDiscountTotal(IReturnOrderForm returnOrderForm, Currency currency);

        /// <summary>
        /// Gets the total of return order's all disounts.
        /// </summary>
        /// <param name="returnOrderForm">The return order form</param>
        /// <param name="currency">The currency.</param>
        /// <returns>Discount amount.</returns>
        Money GetDiscountTotal(IReturnOrderForm returnOrderForm, Currency currency);

        /// <summary>
        /// Gets the total tax amount of return order with the specified market.
        /// </summary>
        /// <param name="returnOrderForm">The return order form.</param>
        /// <param name="market">The market.</param>
        /// <param name="currency">The currency.</param>
        /// <returns>Sales tax total.</returns>
        Money GetReturnTaxTotal(IReturnOrderForm returnOrderForm, IMarket market, Currency currency);

        /// <summary>
        /// Gets the totals of the specified return order form.
        /// </summary>
        /// <param name="returnOrderForm">The return order form.</param>
        /// <param name="market">The market to use for the calculation.</param>
        /// <param name="currency">The currency to use for the calculation.</param>
        /// <returns>OrderFormTotals for the specified return order form.</returns>
        OrderFormTotals GetReturnOrderFormTotals(IReturnOrderForm returnOrderForm, IMarket market, Currency currency);
    }
}
