using System;
using System.Linq;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Services;
using Mediachase.Commerce.InventoryService;
using Xunit;

namespace Commerce.Tests.Part001
{
    public partial class CatalogStorefrontTests
    {
        /// <summary>
        /// The stock of a company order delivered to two addresses, the basket's line of two bottles split one and one:
        /// the checkout takes each bottle ordered once, though both shipments share the line.
        /// </summary>
        [Fact]
        public void ACompanyOrderDeliveredToTwoAddressesTakesTheBottlesOrderedFromTheStockOnce()
        {
            CheckoutMarketTests.DeleteShippingMethods("en-AU");
            using (var shop = new Shop("ines" + _suffix, "en-AU"))
            {
                var c = shop.Catalog;
                Func<string[]> stock = () =>
                {
                    var records = shop.Host.Get<IInventoryService>().QueryByEntry(new[] { c.VariationCode, c.CrossSellCode });
                    return new[] { c.VariationCode, c.CrossSellCode }.Select(code => records.Single(r => r.CatalogEntryCode == code))
                        .Select(r => r.PurchaseAvailableQuantity.ToString("0") + "/" + r.PurchaseRequestedQuantity.ToString("0")).ToArray();
                };
                var (_, invoice, ground, home, office) = CompanyBasket(shop, "ines" + _suffix);
                Assert.Equal(new[] { "24/0", "6/0" }, stock());
                var deliveries = new[]
                {
                    new DeliveryInfo { ProductId = c.VariationCode, Quantity = 1, AddressId = home, ShippingMethodId = ground },
                    new DeliveryInfo { ProductId = c.VariationCode, Quantity = 1, AddressId = office, ShippingMethodId = ground },
                    new DeliveryInfo { ProductId = c.CrossSellCode, Quantity = 1, AddressId = office, ShippingMethodId = ground },
                };
                Assert.True(new CheckoutService().SubmitCompanyAddressForm(true, Guid.Empty, deliveries, false, null, office).IsSuccess);

                PlaceCompanyOrder(invoice, false);
                Assert.Equal(new[] { "22/2", "5/1" }, stock());
            }
        }
    }
}
