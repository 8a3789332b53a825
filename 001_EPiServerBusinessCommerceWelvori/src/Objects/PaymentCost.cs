/*
 * Checkout totals. Subtotal, shipping, total and discount are each held as a Money value and as a
 * separate display string, and nothing here ties the two together.
 */
using Mediachase.Commerce;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class PaymentCost
    {
        public string SubtotalCostString { get; set; }
        public Money SubtotalCost { get; set; }
        public string ShippingCostString { get; set; }
        public Money ShippingCost { get; set; }
        public string TotalCostString { get; set; }
        public Money TotalCost { get; set; }
        public Money DiscountAmount { get; set; }
        public string DiscountAmountString { get; set; }
    }
}
