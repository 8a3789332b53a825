using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Website.Helpers;
using Xunit;

namespace Commerce.Tests.Part012
{
    /// <summary>
    /// The storefront's cart helper on a customer's cart stored in the database stand-in, validated through the
    /// cart-validate workflow, whose entry look-up the catalog context refuses.
    /// </summary>
    [Collection("ServiceLocator")]
    public class CartHelperTests
    {
        [Fact]
        public void EntriesAddedUpAreRefusedValidationThroughTheCatalogAndTheCartIsSavedLoadedAndDeleted()
        {
            using (var host = new CommerceDatabaseHost())
            {
                var markets = host.Get<IMarketService>();
                var marketId = new MarketId("C" + Guid.NewGuid().ToString("N").Substring(0, 6));
                var created = new MarketImpl(marketId) { MarketName = "Cart", MarketDescription = "Cart", DefaultCurrency = new Currency("USD"), DefaultLanguage = new CultureInfo("en"), IsEnabled = true };
                created.CurrenciesCollection.Add(new Currency("USD"));
                markets.CreateMarket(created);
                IMarket market = markets.GetMarket(marketId);

                Func<string, bool, Entry> sell = (code, isActive) =>
                    new Entry { ID = code, Name = code, IsActive = isActive, StartDate = DateTime.UtcNow.AddDays(-1), EndDate = DateTime.UtcNow.AddDays(1) };
                CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // The storefront's requests run in the visitor's culture, whose region gives the site's currency.
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                try
                {
                    var customerId = Guid.NewGuid();
                    var helper = new CartHelper(Cart.DefaultName, customerId, market);
                    Assert.True(helper.IsEmpty);

                    Entry wine = sell("wine", true);
                    helper.AddEntry(wine, 2m, false);
                    helper.AddEntry(sell("glass", true), 2m, false);
                    helper.AddEntry(sell("retired", false), 1m, false);
                    helper.AddEntry(wine, 1m, false);
                    Assert.Equal(6m, helper.GetTotalItemCount());
                    Assert.Equal(3, helper.LineItems.Length);

                    // Validation reads each entry through the catalog context, which no licence lets through.
                    Assert.Throws<LicenseException>(() => helper.Validate());
                    helper.Cart.AcceptChanges();

                    var loaded = new CartHelper(Cart.DefaultName, customerId, market);
                    Assert.Equal(new[] { "glass:2", "retired:1", "wine:3" }, loaded.LineItems.Select(l => l.Code + ":" + l.Quantity.ToString("0")).OrderBy(l => l));
                    Assert.Equal(marketId, loaded.Cart.MarketId);

                    loaded.Delete();
                    loaded.Cart.AcceptChanges();
                    Assert.True(new CartHelper(Cart.DefaultName, customerId, market).IsEmpty);
                }
                finally
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }
    

        [Fact]
        public void AnAddressIsFoundByItsExactNameAndResetClearsTheCheckoutChoicesButKeepsTheItemsAndAddresses()
        {
            using (var host = new CommerceDatabaseHost())
            {
                var factory = host.Get<IOrderGroupFactory>();
                var customerId = Guid.NewGuid();
                var helper = new CartHelper(Cart.DefaultName, customerId, null);
                ICart cart = helper.Cart;
                var form = cart.GetFirstForm() ?? factory.CreateOrderForm(cart);
                if (!cart.Forms.Contains(form))
                    cart.Forms.Add(form);
                var shipment = factory.CreateShipment(cart);
                cart.AddShipment(form, shipment);
                var wine = factory.CreateLineItem("wine", cart);
                wine.Quantity = 2;
                cart.AddLineItem(shipment, wine);
                var address = factory.CreateOrderAddress(cart);
                address.Id = "Home";
                address.City = "Stockholm";
                shipment.ShippingAddress = address;
                shipment.ShippingMethodId = Guid.NewGuid();
                ((OrderForm)form).BillingAddressId = address.Id;
                var payment = factory.CreatePayment(cart);
                payment.Amount = 20m;
                payment.PaymentMethodName = "Cash";
                cart.AddPayment(form, payment);
                helper.Cart.AcceptChanges();

                var loaded = new CartHelper(Cart.DefaultName, customerId, null);
                Assert.Equal("Stockholm", loaded.FindAddressByName("Home").City);
                Assert.Null(loaded.FindAddressByName("home"));
                Assert.Null(loaded.FindAddressByName("Work"));

                Assert.Single(loaded.OrderForm.Payments.Cast<Payment>());
                Assert.Equal("Home", loaded.OrderForm.Shipments[0].ShippingAddressId);
                loaded.Reset();
                loaded.Cart.AcceptChanges();

                var reset = new CartHelper(Cart.DefaultName, customerId, null);
                Shipment resetShipment = reset.OrderForm.Shipments[0];
                Assert.Null(resetShipment.ShippingAddressId);
                Assert.Equal(Guid.Empty, resetShipment.ShippingMethodId);
                Assert.Null(reset.OrderForm.BillingAddressId);
                Assert.Empty(reset.OrderForm.Payments.Cast<Payment>());
                Assert.Equal(2m, reset.GetTotalItemCount());
                Assert.Equal("Stockholm", reset.FindAddressByName("Home").City);
                reset.Delete();
                reset.Cart.AcceptChanges();
            }
        }
    }
}
