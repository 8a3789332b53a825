using System.Collections.Generic;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// Holds the calculated totals for an order form.
    /// </summary>
    public class OrderFormTotals
    {
        /// <summary>
        /// The dictionary is kept by reference and never copied, so later changes to it show
        /// through the indexer.
        /// </summary>
        private readonly IDictionary<IShipment, ShippingTotals> _shippingModels;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderFormTotals"/> class.
        /// </summary>
        /// <param name="handlingTotal">The handling total.</param>
        /// <param name="shippingTotal">The shipping total.</param>
        /// <param name="subTotal">The sub total.</param>
        /// <param name="taxTotal">The tax total.</param>
        /// <param name="total">The total.</param>
        /// <param name="shippingTotals">The shipping models.</param>
        public OrderFormTotals(Money handlingTotal, Money shippingTotal, Money subTotal, Money taxTotal, Money total, IDictionary<IShipment, ShippingTotals> shippingTotals)
        {
            HandlingTotal = handlingTotal;
            ShippingTotal = shippingTotal;
            SubTotal = subTotal;
            TaxTotal = taxTotal;
            Total = total;
            _shippingModels = shippingTotals;
        }

        /// <summary>
        /// Gets the handling total.
        /// </summary>
        /// <value>The handling total.</value>
        public Money HandlingTotal { get; private set; }

        /// <summary>
        /// Gets the shipping total.
        /// </summary>
        /// <value>The shipping total.</value>
        public Money ShippingTotal { get; private set; }

        /// <summary>
        /// Gets the sub total.
        /// </summary>
        /// <value>The sub total.</value>
        public Money SubTotal { get; private set; }

        /// <summary>
        /// Gets the tax total.
        /// </summary>
        /// <value>The tax total.</value>
        public Money TaxTotal { get; private set; }

        /// <summary>
        /// Gets the total.
        /// </summary>
        /// <value>The total.</value>
        public Money Total { get; private set; }

        /// <summary>
        /// Gets the <see cref="ShippingTotals" /> for the specified shipment.
        /// </summary>
        public ShippingTotals this[IShipment shipment]
        {
            get
            {
                // A shipment without calculated totals yields null rather than throwing, so
                // callers must check for null.
                if (!_shippingModels.ContainsKey(shipment))
                {
                    return null;
                }

                // Keys are matched by the dictionary's own equality, which for interface keys is
                // usually reference identity, so a different instance for the same shipment is not
                // found.
                return _shippingModels[shipment];
            }
        }
    }
}
