/*
 * Read-only snapshot of an order group's totals, with each order form's OrderFormTotals reached
 * through the indexer.
 */
using Mediachase.Commerce;
using System.Collections.Generic;

namespace EPiServer.Commerce.Order
{
    public class OrderGroupTotals
    {
        /// <summary>
        /// Kept as the caller's dictionary without copying; a null dictionary fails only when the
        /// indexer is used.
        /// </summary>
        private readonly IDictionary<IOrderForm, OrderFormTotals> _orderFormModels;
        public OrderGroupTotals(Money subTotal, Money total, Money shippingTotal, Money taxTotal, Money handlingTotal, IDictionary<IOrderForm, OrderFormTotals> orderFormTotals)
        {
            SubTotal = subTotal;
            Total = total;
            ShippingTotal = shippingTotal;
            TaxTotal = taxTotal;
            HandlingTotal = handlingTotal;
            _orderFormModels = orderFormTotals;
        }

        public Money SubTotal { get; }
        public Money Total { get; }
        public Money ShippingTotal { get; }
        public Money HandlingTotal { get; }
        public Money TaxTotal { get; }

        public OrderFormTotals this[IOrderForm orderForm]
        {
            get
            {
                // Unknown order forms yield null rather than an exception, so callers must check
                // the result.
                if (!_orderFormModels.ContainsKey(orderForm))
                {
                    return null;
                }
                return _orderFormModels[orderForm];
            }
        }
    }
}
