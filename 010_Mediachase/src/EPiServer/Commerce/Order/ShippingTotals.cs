/*
 * Holds the results of a shipping calculation: the items total, the shipping cost, the shipping
 * tax, and a price set for each line item, looked up through the indexer.
 */
using Mediachase.Commerce;
using System.Collections.Generic;

namespace EPiServer.Commerce.Order
{
    public class ShippingTotals
    {
        private readonly IDictionary<ILineItem, LineItemPrices> _lineItemPrices;

        public ShippingTotals(Money total, Money shippingCost, Money shippingTax, IDictionary<ILineItem, LineItemPrices> lineItemPrices)
        {
            ItemsTotal = total;
            ShippingCost = shippingCost;
            ShippingTax = shippingTax;
            _lineItemPrices = lineItemPrices;
        }

        public Money ShippingCost { get; }

        public Money ShippingTax { get; }

        public Money ItemsTotal { get; }

        public LineItemPrices this[ILineItem lineItem]
        {
            get
            {
                if (!_lineItemPrices.ContainsKey(lineItem))
                {
                    // A line item missing from the dictionary yields null instead of a
                    // KeyNotFoundException, so callers must check for null.
                    return null;
                }

                return _lineItemPrices[lineItem];
            }
        }
    }
}
