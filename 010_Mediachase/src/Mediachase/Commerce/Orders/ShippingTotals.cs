using System.Collections.Generic;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// Holds the calculated totals for a shipment.
    /// </summary>
    public class ShippingTotals 
    {
        /// <summary>
        /// Held by reference; keyed by line item instance as passed to the constructor.
        /// </summary>
        private readonly IDictionary<ILineItem, Money> _extendedPrices;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShippingTotals"/> class.
        /// </summary>
        /// <param name="total">The total.</param>
        /// <param name="shippingCost">The shipping cost.</param>
        /// <param name="shippingTax">The shipping tax.</param>
        /// <param name="extendedPrices">The extended prices of the line items.</param>
        public ShippingTotals(Money total, Money shippingCost, Money shippingTax, IDictionary<ILineItem, Money> extendedPrices)
        {
            // The constructor's total argument becomes ItemsTotal, not a shipment grand total.
            ItemsTotal = total;
            ShippingCost = shippingCost;
            ShippingTax = shippingTax;
            _extendedPrices = extendedPrices;
        }

        /// <summary>
        /// Gets the shipping total.
        /// </summary>
        /// <value>The shipping total.</value>
        public Money ShippingCost { get; private set; }

        /// <summary>
        /// Gets the shipping tax.
        /// </summary>
        /// <value>The shipping tax total.</value>
        public Money ShippingTax { get; private set; }

        /// <summary>
        /// Gets the sub total.
        /// </summary>
        /// <value>The sub total.</value>
        public Money ItemsTotal { get; private set; }

        /// <summary>
        /// Gets the extended price for the specified line item.
        /// </summary>
        /// <param name="lineItem">The line item.</param>
        public Money? this[ILineItem lineItem]
        {
            get
            {
                // Returns null for an unknown line item, which is why the indexer type is nullable
                // Money.
                if (!_extendedPrices.ContainsKey(lineItem))
                {
                    return null;
                }

                return _extendedPrices[lineItem];
            }
        }
    }
}
