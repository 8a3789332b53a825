/*
 * Checkout summary grouped by shipment, with the order discount and the amount to pay already
 * formatted as strings.
 */
using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class CompanyCheckoutItemResult
    {
		public CompanyCheckoutItemResult() { }

        public IEnumerable<CompanyCheckoutShipment> Items { get; set; }
		public string OrderDiscount { get; set; }
		public string TotalToPay { get; set; }
    }
}
