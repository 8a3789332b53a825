/*
 * Formats one order line within one shipment as display strings. Quantity is the count inside that
 * shipment, read from the shipment rather than from the line. Price and discount use the site's
 * current currency. Total is the shipment's share when isMultipleShipment is set and the line's
 * full extended price otherwise. A null item or shipment leaves every property at its default.
 */
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using Mediachase.Commerce;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Website;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class CompanyCheckoutLineItem
    {
        public CompanyCheckoutLineItem() { }

        public CompanyCheckoutLineItem(Mediachase.Commerce.Orders.LineItem item, Mediachase.Commerce.Orders.Shipment shipment, bool isMultipleShipment)
        {
            if (item == null || shipment == null)
            {
                return;
            }

            DisplayName = item.GetDisplayNameOfCurrentLanguage(100);

            Quantity = Shipment.GetLineItemQuantity(shipment, item.LineItemId);
            Price = new Money(item.ListPrice, SiteContext.Current.Currency).ToString();
            // The discount adds the order-level and line-level amounts. For example, 2 and 3 show
            // as 5.
            Discount = new Money(item.OrderLevelDiscountAmount + item.LineItemDiscountAmount, SiteContext.Current.Currency).ToString();
            ProductLink = item.GetEntryLink();

			// The shipment's part of the line item, as its subtotal counts it. For example, 2 of 6
			// bottles of a 60 extended price show 20. Throws if the item quantity is zero.
			Total = new Money(isMultipleShipment ? OrderFormController.GetShippedPrice(shipment, item) : item.ExtendedPrice, SiteContext.Current.Currency).ToString();
        }

        public string ProductLink { get; set; }
        public string DisplayName { get; set; }
        public decimal Quantity { get; set; }
        public string Price { get; set; }
        public string Discount { get; set; }
        public string Total { get; set; }
    }
}
