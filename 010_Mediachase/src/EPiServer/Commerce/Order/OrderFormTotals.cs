/*
 * Read-only snapshot of an order form's monetary totals, with per-shipment totals reached through
 * the indexer. All values are set once in the constructor.
 */
using Mediachase.Commerce;
using System.Collections.Generic;

namespace EPiServer.Commerce.Order
{
    public class OrderFormTotals
    {
        /// <summary>
        /// Holds the caller's dictionary itself rather than a copy, so later changes to it show
        /// through the indexer.
        /// </summary>
        private readonly IDictionary<IShipment, ShippingTotals> _shippingModels;
        public OrderFormTotals(Money handlingTotal, Money shippingTotal, Money subTotal, Money taxTotal, Money total, Money discountTotal, IDictionary<IShipment, ShippingTotals> shippingTotals)
        {
            HandlingTotal = handlingTotal;
            ShippingTotal = shippingTotal;
            SubTotal = subTotal;
            TaxTotal = taxTotal;
            Total = total;
            DiscountTotal = discountTotal;
            _shippingModels = shippingTotals;
        }

        public Money HandlingTotal { get; }
        public Money ShippingTotal { get; }
        public Money SubTotal { get; }
        public Money TaxTotal { get; }
        public Money Total { get; }
        public Money DiscountTotal { get; }
        public ShippingTotals this[IShipment shipment]
        {
            get
            {
                // Returns null for a shipment that is not a key instead of throwing
                // KeyNotFoundException.
                if (!_shippingModels.ContainsKey(shipment))
                {
                    return null;
                }
                return _shippingModels[shipment];
            }
        }
    }
}
