using System;
using System.Collections.Generic;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// Provides functionality used for order groups.
    /// </summary>
    public interface IOrderGroup
    {
        /// <summary>
        /// Gets the order link.
        /// </summary>
        /// <value>The order key.</value>
        OrderReference OrderLink { get; }

        /// <summary>
        /// Gets the order forms.
        /// </summary>
        /// <value>The order forms.</value>
        IEnumerable<IOrderForm> Forms { get; }

        /// <summary>
        /// Gets or sets the order address.
        /// </summary>
        /// <value>The order address.</value>
        IOrderAddress Address { get; set; }

        /// <summary>
        /// Gets the market.
        /// </summary>
        /// <value>The market.</value>
        IMarket Market { get; }

        /// <summary>
        /// Gets the currency.
        /// </summary>
        /// <value>The currency.</value>
        Currency Currency { get; }

        /// <summary>
        /// Gets the customer id.
        /// </summary>
        /// <value>The customer id.</value>
        Guid CustomerId { get; }
    }

    /// <summary>
    /// Provides functionality to calculate prices for an order group.
    /// </summary>
    public interface IOrderGroupCalculator
    {
        /// <summary>
        /// Gets the sub total, which is the sum of all order forms' sub totals.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <returns>The sum, or 0 if the order group doesn't have any order forms.</returns>
        Money GetSubTotal(IOrderGroup orderGroup);

        /// <summary>
        /// Gets the total, which is the sum of all order forms' totals.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <returns>The sum, or 0 if the order group doesn't have any order forms.</returns>
        Money GetTotal(IOrderGroup orderGroup);

        /// <summary>
        /// Gets the handling total, which is the sum of all order forms' handling totals.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <returns>The sum, or 0 if the order group doesn't have any order forms.</returns>
        Money GetHandlingTotal(IOrderGroup orderGroup);

    }

    /// <summary>
    /// Provides functionality to calculate totals (e.g. prices, tax...) for an order group.
    /// </summary>
    public interface IOrderGroupTotalsCalculator
    {
        /// <summary>
        /// Gets the totals for a specified order group.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <returns></returns>
        OrderGroupTotals GetTotals(IOrderGroup orderGroup);
    }

}
