using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Web;
using Commerce.Tests.Part010;
using Commerce.Tests.Part015;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Services;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Website;
using Mediachase.Commerce.Website.Helpers;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The checkout steps that need the visitor's market and the signed-in member, through the checkout service as the
    /// checkout pages build it: shipping rates, a split delivery to the member's addresses, the payment cost and step,
    /// and placing the order, on a basket of two wines in the database stand-in.
    /// </summary>
    [Collection("ServiceLocator")]
    public class CheckoutMarketTests
    {
        private readonly string _suffix = Guid.NewGuid().ToString("N").Substring(0, 6);

        /// <summary>Saves a method of the shipping plug-in's generic gateway for the visitor's market, in its language.</summary>
        internal static Guid AddShippingMethod(StorefrontVisitor visitor, string name, decimal price, bool isDefault)
        {
            Guid optionId = Guid.NewGuid(), methodId = Guid.NewGuid();
            var dto = new ShippingMethodDto();
            dto.ShippingOption.Rows.Add(optionId, "Generic", "Mediachase.Commerce.Plugins.Shipping.Generic.GenericGateway, Mediachase.Commerce.Plugins.Shipping");
            dto.ShippingMethod.Rows.Add(methodId, optionId, visitor.Market.DefaultLanguage.Name, name, name + " delivery", price, "USD", true, isDefault, 0);
            dto.MarketShippingMethods.Rows.Add(visitor.Market.MarketId.Value, methodId);
            ShippingManager.SaveShipping(dto);
            return methodId;
        }

        private CartHelper _basket;

        /// <summary>Saves a payment method of the payment plug-in's generic gateway for the visitor's market, in its language.</summary>
        internal static PaymentMethodDto.PaymentMethodRow SaveInvoiceMethod(StorefrontVisitor visitor, string suffix)
        {
            var methods = new PaymentMethodDto();
            var method = methods.PaymentMethod.NewPaymentMethodRow();
            method.PaymentMethodId = Guid.NewGuid();
            method.Name = method.Description = "Invoice";
            method.LanguageId = visitor.Market.DefaultLanguage.Name;
            method.SystemKeyword = "Invoice" + suffix;
            method.IsActive = true;
            method.IsDefault = method.SupportsRecurring = false;
            method.ClassName = "Mediachase.Commerce.Plugins.Payment.GenericPaymentGateway, Mediachase.Commerce.Plugins.Payment";
            method.PaymentImplementationClassName = typeof(OtherPayment).AssemblyQualifiedName;
            method.Ordering = 1;
            method["Created"] = method["Modified"] = DateTime.UtcNow;
            methods.PaymentMethod.Rows.Add(method);
            methods.MarketPaymentMethods.Rows.Add(visitor.Market.MarketId.Value, method.PaymentMethodId);
            PaymentManager.SavePayment(methods);
            return method;
        }

        /// <summary>A member, or a guest, in a market of the language (whose earlier shipping methods are removed), with a basket.</summary>
        private StorefrontVisitor Start(CommerceDatabaseHost host, string language, bool signedIn = true)
        {
            DeleteShippingMethods(language);
            var visitor = new StorefrontVisitor(host, signedIn ? "ann" + _suffix : null, language: language);
            _basket = visitor.Basket(_suffix);
            return visitor;
        }

        /// <summary>Deletes the shipping methods of the language that earlier tests saved.</summary>
        internal static void DeleteShippingMethods(string language)
        {
            using (var connection = new SqlConnection(DatabaseHost.ConnectionString))
            using (var delete = new SqlCommand("DELETE FROM [ShippingMethod] WHERE [LanguageId] = @Language", connection))
            {
                delete.Parameters.AddWithValue("@Language", language);
                connection.Open();
                delete.ExecuteNonQuery();
            }
        }

        internal static Address NewAddress(string title)
        {
            return new Address { Title = title, FirstName = "Ann", LastName = "Lee", Email = "ann@example.com", PhoneNumber = "555 0100",
                CountryCode = "USA", CountryName = "United States", PostalCode = "12345", Line1 = title + " 1", Town = "Napa" };
        }

        private CartHelper Saved(StorefrontVisitor visitor)
        {
            return new CartHelper(Cart.DefaultName, visitor.UserId, visitor.Market);
        }

        [Fact]
        public void TheShippingOptionsAreTheMarketsMethodsRatedForTheShipmentCheapestFirstWithTheDefaultSelected()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            using (var visitor = Start(host, "nl-BE"))
            {
                AddShippingMethod(visitor, "Express", 15m, true);
                Guid ground = AddShippingMethod(visitor, "Ground", 5m, false);
                var service = new CheckoutService();

                var options = service.GetShippingOptionsForAddress(NewAddress("Home"));
                Assert.True(options.IsSuccess);
                Assert.Equal(new[] { "Ground delivery $5.00 False", "Express delivery $15.00 True" }, options.DeliveryOptions.Select(o => o.Name + " " + o.Cost + " " + o.IsSelected));
                Assert.True(service.SubmitAddressForm(true, ground, null, Guid.Empty).IsSuccess);
                Assert.Equal("Ground delivery", Saved(visitor).OrderForm.Shipments[0].ShippingMethodName);
                // The cost of the basket is worked out by the cart-prepare workflow, which reads the entries from the
                // catalog, whose licence check refuses.
                Assert.Throws<LicenseException>(() => service.GetPaymentCost());
            }
        }

        private static string Lines(Shipment shipment)
        {
            return string.Join(",", Shipment.GetShipmentLineItems(shipment).Select(l => l.Code.Substring(0, l.Code.Length - 6) + ":" + Shipment.GetLineItemQuantity(shipment, l.LineItemId).ToString("0", CultureInfo.InvariantCulture)));
        }

        [Fact]
        public void ASplitDeliverySplitsTheBasketPerAddressAndMethodUpToTheCatalogsLicenceCheck()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            using (var visitor = Start(host, "fr-BE"))
            {
                Guid ground = AddShippingMethod(visitor, "Ground", 5m, true);
                Guid express = AddShippingMethod(visitor, "Express", 15m, false);
                var addresses = new AddressController();
                Guid home = addresses.AddAddress(NewAddress("Home"), true, true).AddressId;
                Guid office = addresses.AddAddress(NewAddress("Office"), false, false).AddressId;
                var cart = Saved(visitor);
                var controller = new CheckoutController(new WishListTests(), new EPiServer.Business.Commerce.Welvoria.Helpers.PromotionHelper(), cart);
                Assert.True(controller.GetShippingOptions(home).IsSuccess);

                var deliveries = new[]
                {
                    new DeliveryInfo { ProductId = "red" + _suffix, Quantity = 1, AddressId = home, ShippingMethodId = ground },
                    new DeliveryInfo { ProductId = "red" + _suffix, Quantity = 1, AddressId = office, ShippingMethodId = express },
                    new DeliveryInfo { ProductId = "white" + _suffix, Quantity = 1, AddressId = office, ShippingMethodId = express }
                };
                // A member must name a saved billing address unless the delivery address is used.
                Assert.True(controller.SubmitCompanyAddressForm(true, Guid.Empty, deliveries, false, null, Guid.Empty).ErrorInBillingAddress);
                // The basket is split per address and method, then the cart-prepare workflow reads the entries from
                // the catalog, whose licence check refuses.
                Assert.Throws<LicenseException>(() => controller.SubmitCompanyAddressForm(true, Guid.Empty, deliveries, true, null, Guid.Empty));
                Assert.Equal(new[] { "red:1", "red:1,white:1" }, cart.OrderForm.Shipments.Cast<Shipment>().Select(Lines).OrderBy(l => l));

                // The payment step shows each line's name in the site language, read from the catalog.
                Assert.Throws<LicenseException>(() => controller.GetPaymentStepInformation("fr-BE"));
            }
        }

        [Fact]
        public void PlacingAGuestsOrderPaysTheTotalThroughTheSavedMethodAndSavesThePurchaseOrderUpToTheLicenceCheck()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            using (var visitor = Start(host, "en-IE", false))
            {
                Guid ground = AddShippingMethod(visitor, "Ground", 5m, true);
                var controller = new CheckoutController(new WishListTests(), new EPiServer.Business.Commerce.Welvoria.Helpers.PromotionHelper(), _basket);
                Assert.True(controller.GetShippingOptionsForNewAddress(NewAddress("Home")).IsSuccess);
                Assert.True(controller.SubmitAddressForm(true, ground, null, Guid.Empty).IsSuccess);

                var method = SaveInvoiceMethod(visitor, _suffix);

                // The total that the payment step's cart-prepare workflow works out from the catalog. The option pays
                // it through the method's gateway in the cart-checkout workflow and the purchase order is saved with
                // its note from the site's global resources (App_GlobalResources/StoreResources) and its number; the
                // order is rolled back when its entries are read from the catalog, whose licence check refuses, before
                // the mails.
                _basket.OrderForm.Total = 45m;
                Commerce.Tests.Part007.OrderCommandTests.UseGlobalResources();
                var placed = controller.PlaceOrder(new IPaymentOption[] { new EPiServer.Business.Commerce.Welvoria.CreditOnAccount.PaymentMethod() }, new[] { method });
                Assert.StartsWith("No valid licence was found", placed.Message);
                Assert.False(placed.IsSuccess);
                Assert.StartsWith("PO", placed.OrderContent.OrderNumber);
                Assert.Equal(45m, _basket.OrderForm.CapturedPaymentTotal);
            }
        }
    }
}
