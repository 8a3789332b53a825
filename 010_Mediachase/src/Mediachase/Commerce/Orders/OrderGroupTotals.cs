using System.Collections.Generic;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// Holds the calculated totals for an order group.
    /// </summary>
    public class OrderGroupTotals
    {
        /// <summary>
        /// The dictionary is kept by reference and never copied, so later changes to it show
        /// through the indexer.
        /// </summary>
        private readonly IDictionary<IOrderForm, OrderFormTotals> _orderFormModels;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderGroupTotals"/> class.
        /// </summary>
        /// <param name="subTotal">The sub total.</param>
        /// <param name="total">The total.</param>
        /// <param name="shippingTotal">The shipping total.</param>
        /// <param name="taxTotal">The tax total.</param>
        /// <param name="handlingTotal">The handling total.</param>
        /// <param name="orderFormTotals">The order form totals.</param>
        public OrderGroupTotals(Money subTotal, Money total, Money shippingTotal, Money taxTotal, Money handlingTotal, IDictionary<IOrderForm, OrderFormTotals> orderFormTotals)
        {
            SubTotal = subTotal;
            Total = total;
            ShippingTotal = shippingTotal;
            TaxTotal = taxTotal;
            HandlingTotal = handlingTotal;

            _orderFormModels = orderFormTotals;
        }

        /// <summary>
        /// Gets the sub total.
        /// </summary>
        /// <value>The sub total.</value>
        public Money SubTotal { get; private set; }

        /// <summary>
        /// Gets the total.
        /// </summary>
        /// <value>The total.</value>
        public Money Total { get; private set; }

        /// <summary>
        /// Gets the shipping total.
        /// </summary>
        /// <value>The shipping total.</value>
        public Money ShippingTotal { get; private set; }

        /// <summary>
        /// Gets the handling total.
        /// </summary>
        /// <value>The handling total.</value>
        public Money HandlingTotal { get; private set; }

        /// <summary>
        /// Gets the tax total.
        /// </summary>
        /// <value>The tax total.</value>
        public Money TaxTotal { get; private set; }

        /// <summary>
        /// Gets the <see cref="OrderFormTotals"/> with the specified order form.
        /// </summary>
        public OrderFormTotals this[IOrderForm orderForm]
        {
            get
            {
                // An order form without calculated totals yields null rather than throwing, so
                // callers must check for null.
                if (!_orderFormModels.ContainsKey(orderForm))
                {
                    return null;
                }

                // Keys are matched by the dictionary's own equality, so the order form must be the
                // same instance used when the totals were built.
                return _orderFormModels[orderForm];
            }
        }
    }
}
