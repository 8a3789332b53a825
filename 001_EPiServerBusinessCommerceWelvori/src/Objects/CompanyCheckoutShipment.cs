/*
 * One shipment in the checkout summary: its Index, formatted subtotal, shipping cost and tax, the
 * shipping address text and title, zip, country, shipping method name, and its lines as
 * CompanyCheckoutLineItem values.
 */
using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class CompanyCheckoutShipment
    {
		public CompanyCheckoutShipment() { }

        public int Index { get; set; }
        public string SubtotalCost { get; set; }
        public string ShippingCost { get; set; }
		public string ShipmentTax { get; set; }
        public string ShippingAddressContent { get; set; }
        public string ShippingAddressTitle { get; set; }
        public string ShippingMethodName { get; set; }
        public string Zip { get; set; }
        public string CountryName { get; set; }
        public IEnumerable<CompanyCheckoutLineItem> LineItems { get; set; }
    }
}
