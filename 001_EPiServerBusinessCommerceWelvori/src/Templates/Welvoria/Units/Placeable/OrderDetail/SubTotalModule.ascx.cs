/*
 * Carries an order's billing currency, subtotal, shipping total and taxes as settable values, with
 * no logic of its own.
 */
using Mediachase.Commerce;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.OrderDetail
{
    public partial class SubTotalModule : ControlBase
    {
        public Currency BillingCurrency { get; set; }
        public Money SubTotal { get; set; }
        public Money ShippingTotal { get; set; }
        public Money Taxes { get; set; }
    }
}
