using System.Collections.Generic;
using Mediachase.Commerce.Marketing;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// Provides functionality used for OrderForms used in OrderGroups.
    /// </summary>
    public interface IOrderForm
    {
        /// <summary>
        /// Gets the order form id.
        /// </summary>
        /// <value>The order form id.</value>
        int OrderFormId { get; }

        /// <summary>
        /// Gets or sets the authorized payment total.
        /// </summary>
        /// <value>The authorized payment total.</value>
        decimal AuthorizedPaymentTotal { get; set; }

        /// <summary>
        /// Gets or sets the captured payment total.
        /// </summary>
        /// <value>The captured payment total.</value>
        decimal CapturedPaymentTotal { get; set; }

        /// <summary>
        /// Gets the handling total.
        /// </summary>
        /// <value>The handling total.</value>
        decimal HandlingTotal { get; }

        /// <summary>
        /// Gets the shipments.
        /// </summary>
        /// <value>The shipments.</value>
        IEnumerable<IShipment> Shipments { get; }

        /// <summary>
        /// Gets the promotions.
        /// </summary>
        /// <value>The promotions.</value>
        IList<PromotionInformation> Promotions { get; }

        /// <summary>
        /// Gets the coupon codes.
        /// </summary>
        /// <value>The coupon codes.</value>
        ICollection<string> CouponCodes { get; }
    }

    /// <summary>
    /// Provides functionality to calculate prices for a single order form.
    /// </summary>
    public interface IOrderFormCalculator
    {
        /// <summary>
        /// Gets the handling total for the order form.
        /// </summary>
        /// <param name="orderForm">The order form.</param>
        /// <param name="currency">The currency the result should be formatted relative to.</param>
        /// <returns>The handling total, or 0 if the order form does not have any shipments.</returns>
        Money GetHandlingTotal(IOrderForm orderForm, Currency currency);

        /// <summary>
        /// Gets the sub total for the order form, which is the sum all shipments sub totals (except tax).
        /// </summary>
        /// <param name="orderForm">The order form.</param>
        /// <param name="currency">The currency the result should be formatted relative to.</param>
        /// <returns>The sub total, or 0 if the order form does not have any shipments.</returns>
        Money GetSubTotal(IOrderForm orderForm, Currency currency);

        /// <summary>
        /// Gets the grand total for the order form.
        /// </summary>
        /// <param name="orderForm">The order form.</param>
        /// <param name="market">The market which contains rules for tax calculation.</param>
        /// <param name="currency">The currency the result should be formatted relative to.</param>
        Money GetTotal(IOrderForm orderForm, IMarket market, Currency currency);
    }
}
