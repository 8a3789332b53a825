using System;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Commerce.Tests.Part010;
using Commerce.Tests.Part015;
using Commerce.Tests.Part012;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Services;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Website;
using Mediachase.Commerce.Website.Helpers;
using PromotionHelper = EPiServer.Business.Commerce.Welvoria.Helpers.PromotionHelper;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The checkout steps through the checkout service and controller as the checkout pages call them, on a basket of
    /// two wines saved in the database stand-in, with shipping methods of the shipping plug-in's generic gateway and a
    /// country of the country tables.
    /// </summary>
    [Collection("ServiceLocator")]
    public class CheckoutTests : IDisposable, ILanguageManager, ICurrentMarket
    {
        private readonly CultureInfo _culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        private readonly string _suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
        private CartHelper _cart;

        /// <summary>The site language of the test's request, which its shipping methods are saved in.</summary>
        private string _language;
        private IMarket _market;
        private EPiServer.ServiceLocation.IServiceLocator _hostLocator;

        public string Translate(string key)
        {
            return key;
        }

        public IMarket GetCurrentMarket()
        {
            return _market;
        }

        public void SetCurrentMarket(MarketId marketId)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            if (_hostLocator != null)
            {
                EPiServer.ServiceLocation.ServiceLocator.SetLocator(_hostLocator);
            }
            HttpContext.Current = null;
            System.Threading.Thread.CurrentThread.CurrentCulture = _culture;
        }

        /// <summary>
        /// Starts a request with a session, in a market of the language, with a basket of red 2 x 10 and white 1 x 20 in
        /// one shipment, and a country; returns the country code.
        /// </summary>
        private string StartCheckout(CommerceDatabaseHost host, string language)
        {
            _language = language;
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            var marketId = new MarketId("C" + _suffix);
            var created = new MarketImpl(marketId) { MarketName = "Shop", MarketDescription = "Shop", DefaultCurrency = new Currency("USD"), DefaultLanguage = new CultureInfo("en"), IsEnabled = true };
            created.CurrenciesCollection.Add(new Currency("USD"));
            created.LanguagesCollection.Add(new CultureInfo("en"));
            host.Get<IMarketService>().CreateMarket(created);
            _market = host.Get<IMarketService>().GetMarket(marketId);

            if (AppDomain.CurrentDomain.GetData(".appVPath") == null)
            {
                AppDomain.CurrentDomain.SetData(".appVPath", "/");
                AppDomain.CurrentDomain.SetData(".appPath", Path.GetTempPath());
            }
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            HttpContext.Current.User = new System.Security.Principal.GenericPrincipal(new System.Security.Principal.GenericIdentity(""), new string[0]);
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current,
                new HttpSessionStateContainer("checkout", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            SiteContext.Current.LanguageName = language;
            // The storefront's market is the visitor's: the helpers find it as the current market.
            _hostLocator = EPiServer.ServiceLocation.ServiceLocator.Current;
            EPiServer.ServiceLocation.ServiceLocator.SetLocator(new OverridingLocator(_hostLocator, new System.Collections.Generic.Dictionary<Type, object> { { typeof(ICurrentMarket), this } }));

            _cart = new CartHelper(Cart.DefaultName, Guid.NewGuid(), _market);
            foreach (var wine in new[] { "red", "white" })
            {
                var entry = new Entry { ID = wine + _suffix, Name = wine, IsActive = true };
                entry.ItemAttributes = new ItemAttributes { MinQuantity = 1, MaxQuantity = 10 };
                var line = _cart.AddEntry(entry, wine == "red" ? 2 : 1, false);
                line.ListPrice = line.PlacedPrice = wine == "red" ? 10m : 20m;
                // The extended price, which the cart-prepare workflow would work out from the catalog.
                line.ExtendedPrice = line.ListPrice * line.Quantity;
            }
            _cart.Cart.AcceptChanges();

            var random = new Random();
            string code = new string(new[] { 'Z', (char)('A' + random.Next(26)), (char)('A' + random.Next(26)) });
            using (var connection = new SqlConnection(DatabaseHost.ConnectionString))
            using (var insert = new SqlCommand("DELETE FROM [Country] WHERE [Code] = @Code; INSERT INTO [Country] ([Code], [Name]) VALUES (@Code, @Name); DELETE FROM [ShippingMethod] WHERE [LanguageId] = @Language", connection))
            {
                insert.Parameters.AddWithValue("@Code", code);
                insert.Parameters.AddWithValue("@Name", "Zland " + _suffix);
                insert.Parameters.AddWithValue("@Language", language);
                connection.Open();
                insert.ExecuteNonQuery();
            }
            return code;
        }

        /// <summary>Saves a method of the generic gateway in the language for the market; restricted to the country when given.</summary>
        private Guid AddShippingMethod(string language, string name, decimal price, bool isDefault, string restrictedCountry)
        {
            Guid optionId = Guid.NewGuid(), methodId = Guid.NewGuid();
            var dto = new ShippingMethodDto();
            dto.ShippingOption.Rows.Add(optionId, "Generic", "Mediachase.Commerce.Plugins.Shipping.Generic.GenericGateway, Mediachase.Commerce.Plugins.Shipping");
            dto.ShippingMethod.Rows.Add(methodId, optionId, language, name, name + " delivery", price, "USD", true, isDefault, 0);
            dto.MarketShippingMethods.Rows.Add(_market.MarketId.Value, methodId);
            if (restrictedCountry != null)
            {
                dto.ShippingCountry.Rows.Add(methodId, CountryManager.GetCountry(restrictedCountry, true).Country[0].CountryId);
            }
            ShippingManager.SaveShipping(dto);
            return methodId;
        }

        /// <summary>The checkout controller on the basket, with the storefront's promotion helper in the basket's market.</summary>
        private CheckoutController Controller()
        {
            return new CheckoutController(this, new PromotionHelper(null, null, null, null, null, null, new Currency("USD"), _market.MarketId), _cart);
        }

        private static string Lines(Shipment shipment)
        {
            return string.Join(",", Shipment.GetShipmentLineItems(shipment).Select(l => l.Code.Substring(0, l.Code.Length - 6) + ":" + Shipment.GetLineItemQuantity(shipment, l.LineItemId).ToString("0", CultureInfo.InvariantCulture)));
        }

        private static Address NewAddress(string country)
        {
            return new Address { Title = "Home", FirstName = "Ann", LastName = "Lee", Email = "ann@example.com", PhoneNumber = "555 0100",
                CountryCode = country, PostalCode = "12345", Line1 = "1 Vine Street", Town = "Napa" };
        }

        [Fact]
        public void ShippingOptionsLeaveOutMethodsRestrictedForTheCountryAndTheAddressFormSetsBillingAddressAndMethod()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                string country = StartCheckout(host, "fr-FR");
                Guid express = AddShippingMethod(_language, "Express", 15m, true, country);
                Guid ground = AddShippingMethod(_language, "Ground", 5m, false, country);
                var service = new CheckoutService(Controller());

                var invalid = service.GetShippingOptionsForAddress(new Address { FirstName = "Ann", CountryCode = country });
                Assert.False(invalid.IsSuccess);
                Assert.Equal(new[] { "Title", "LastName", "Email", "PhoneNumber", "PostalCode", "Line1", "Town" },
                    invalid.ValidateAddressResults.Where(r => !r.IsValid).Select(r => r.FieldName));
                Assert.False(service.GetShippingOptionsForAddress(null).IsSuccess);
                // A guest has no saved addresses to choose by id.
                Assert.False(service.GetShippingOptionsByAddressId(Guid.NewGuid()).IsSuccess);

                // Both methods are restricted for the address's country, so none is offered; the address is the
                // shipment's shipping address now.
                var options = service.GetShippingOptionsForAddress(NewAddress(country));
                Assert.True(options.IsSuccess);
                Assert.Empty(options.DeliveryOptions);
                Assert.Equal("Shipping Address", _cart.Cart.OrderForms[0].Shipments[0].ShippingAddressId);

                // An unknown method is refused, and a guest who does not ship to the billing address must give one.
                Assert.Equal("/Welvoria/CheckOut/AddressStep/ShippingMethodNotFound", service.SubmitAddressForm(true, Guid.NewGuid(), null, Guid.Empty).Message);
                var noBilling = service.SubmitAddressForm(false, ground, null, Guid.Empty);
                Assert.True(noBilling.ErrorInBillingAddress);
                Assert.True(service.SubmitAddressForm(true, ground, null, Guid.Empty).IsSuccess);
                var saved = new CartHelper(Cart.DefaultName, _cart.Cart.CustomerId, _market);
                Assert.Equal("Billing Address", saved.OrderForm.BillingAddressId);
                Assert.Equal("Ground delivery", saved.OrderForm.Shipments[0].ShippingMethodName);
                Assert.NotEqual(express, saved.OrderForm.Shipments[0].ShippingMethodId);
            }
        }

        /// <summary>Moves the white wine into a second shipment of the basket, as a split delivery leaves it.</summary>
        private void SplitBasket(Guid ground, Guid express, string firstAddress, string secondAddress)
        {
            var first = _cart.OrderForm.Shipments[0];
            first.ShippingMethodId = ground;
            first.ShippingAddressId = firstAddress;
            first.RemoveLineItemIndex(1);
            var second = _cart.OrderForm.Shipments.AddNew();
            second.ShippingMethodId = express;
            second.ShippingAddressId = secondAddress;
            second.AddLineItemIndex(1, 1);
            _cart.Cart.AcceptChanges();
        }

        [Fact]
        public void ASplitDeliveryMustShipEveryBottleToAnAddressAndResettingTheAddressesMergesTheShipments()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                StartCheckout(host, "de-DE");
                Guid ground = AddShippingMethod(_language, "Ground", 5m, false, null);
                Guid express = AddShippingMethod(_language, "Express", 15m, false, null);
                var service = new CheckoutService(Controller());
                Guid home = Guid.NewGuid(), office = Guid.NewGuid();
                var deliveries = new[]
                {
                    new DeliveryInfo { ProductId = "red" + _suffix, Quantity = 1, AddressId = home, ShippingMethodId = ground },
                    new DeliveryInfo { ProductId = "red" + _suffix, Quantity = 1, AddressId = office, ShippingMethodId = express },
                    new DeliveryInfo { ProductId = "white" + _suffix, Quantity = 1, AddressId = office, ShippingMethodId = express }
                };

                var tooFew = service.SubmitCompanyAddressForm(true, Guid.Empty, deliveries.Take(2).ToArray(), true, null, Guid.Empty);
                Assert.True(tooFew.ErrorInMultipleShipment);
                Assert.Equal("/Welvoria/Checkout/AddressStep/Errors/InvalidNumberOfItem", tooFew.Message);
                var noAddress = deliveries.Select(d => new DeliveryInfo { ProductId = d.ProductId, Quantity = d.Quantity, ShippingMethodId = d.ShippingMethodId }).ToArray();
                Assert.Equal("/Welvoria/Checkout/AddressStep/Errors/ShippingAddressIsMandatory",
                    service.SubmitCompanyAddressForm(true, Guid.Empty, noAddress, true, null, Guid.Empty).Message);
                // A wrong quantity is reported with the product's name, which is read from the catalog.
                Assert.Throws<System.ComponentModel.LicenseException>(() => service.SubmitCompanyAddressForm(true, Guid.Empty, deliveries.Skip(1).ToArray(), true, null, Guid.Empty));
                Assert.Equal(new[] { "red:2,white:1" }, _cart.OrderForm.Shipments.Cast<Shipment>().Select(Lines));

                SplitBasket(ground, express, home.GetShippingAddressName(), office.GetShippingAddressName());
                Assert.Equal(new[] { "red:2", "white:1" }, new CartHelper(Cart.DefaultName, _cart.Cart.CustomerId, _market).OrderForm.Shipments.Cast<Shipment>().Select(Lines));
                Assert.True(service.ResetShippingAddress().IsSuccess);
                var merged = new CartHelper(Cart.DefaultName, _cart.Cart.CustomerId, _market);
                Assert.Equal(new[] { "red:2,white:1" }, merged.OrderForm.Shipments.Cast<Shipment>().Select(Lines));
                Assert.Equal(Guid.Empty, merged.OrderForm.Shipments[0].ShippingMethodId);
            }
        }

        [Fact]
        public void EachShipmentOfASplitBasketHasItsSubtotalWhileItsTaxesNeedTheCatalog()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                string country = StartCheckout(host, "es-ES");
                Guid ground = AddShippingMethod(_language, "Ground", 5m, false, null);
                Guid express = AddShippingMethod(_language, "Express", 15m, false, null);
                SplitBasket(ground, express, "Shipping Address", "Shipping_office");
                _cart.Cart.OrderAddresses.Add(NewAddress(country).ToOrderAddress());
                _cart.Cart.OrderAddresses[0].Name = "Shipping Address";

                var form = new OrderFormController(_cart.OrderForm);
                var shipments = _cart.OrderForm.Shipments.Cast<Shipment>().ToList();
                Assert.Equal(new[] { 20m, 20m }, shipments.Select(sh => form.GetShipmentSubtotal(sh).Amount));
                Assert.Same(_cart.Cart.OrderAddresses[0], form.GetShippingAddress(shipments[0]));
                // Without a shipping address a shipment has no tax; with one, its entries' tax categories are read
                // from the catalog, which refuses.
                Assert.Equal(0m, form.CalculateTaxes(shipments[1]).Amount);
                Assert.Throws<System.ComponentModel.LicenseException>(() => form.CalculateTaxes(shipments[0]));
            }
        }

        [Fact]
        public void AnOrderIsPlacedOnlyWithShippingAndBillingAddressesAndItems()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                string country = StartCheckout(host, "it-IT");
                var controller = Controller();
                var noOptions = new IPaymentOption[0];
                var noMethods = new PaymentMethodDto.PaymentMethodRow[0];

                Assert.Equal("/Welvoria/Checkout/PaymentStep/Errors/NoAddressFound", controller.PlaceOrder(noOptions, noMethods).Message);
                var shipping = NewAddress(country).ToOrderAddress();
                shipping.Name = "Shipping Address";
                _cart.Cart.OrderAddresses.Add(shipping);
                Assert.Equal("/Welvoria/Checkout/PaymentStep/Errors/NoAddressFound", controller.PlaceOrder(noOptions, noMethods).Message);
                var billing = NewAddress(country).ToOrderAddress();
                billing.Name = "Billing Address";
                _cart.Cart.OrderAddresses.Add(billing);

                foreach (LineItem line in _cart.LineItems)
                {
                    line.Delete();
                }
                var empty = controller.PlaceOrder(noOptions, noMethods);
                Assert.False(empty.IsSuccess);
                Assert.Equal("/Welvoria/CheckOut/AddressStep/CartIsEmpty", empty.Message);
            }
        }

        [Fact]
        public void TheCreditOnAccountOptionPaysTheTotalAndTheOrderWaitsForItsPaymentMethod()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                string country = StartCheckout(host, "pt-PT");
                Guid ground = AddShippingMethod(_language, "Ground", 5m, false, country);
                var controller = Controller();
                Assert.True(controller.GetShippingOptionsForNewAddress(NewAddress(country)).IsSuccess);
                Assert.True(controller.SubmitAddressForm(true, ground, null, Guid.Empty).IsSuccess);

                var option = new EPiServer.Business.Commerce.Welvoria.CreditOnAccount.PaymentMethod();
                Assert.Throws<ArgumentNullException>(() => option.PreProcess(null));
                _cart.OrderForm.Total = 40m;
                var payment = option.PreProcess(_cart.OrderForm);
                Assert.Equal(40m, payment.Amount);
                Assert.Equal("Billing Address", payment.BillingAddressId);

                var methods = new PaymentMethodDto();
                var method = methods.PaymentMethod.NewPaymentMethodRow();
                method.PaymentMethodId = Guid.NewGuid();
                method.Name = "Credit on account";
                method.SystemKeyword = "CreditOnAccount" + _suffix;
                methods.PaymentMethod.Rows.Add(method);
                // The option pays the whole total; the checkout workflow processes the payment through its method's
                // gateway, and a method that is not saved has none.
                var placed = controller.PlaceOrder(new IPaymentOption[] { option }, new[] { method });
                Assert.False(placed.IsSuccess);
                Assert.Equal("The payment method Credit on account is not set up.", placed.Message);
                Assert.Equal(40m, _cart.OrderForm.Payments.Cast<Payment>().Single().Amount);
                Assert.Null(placed.OrderContent.OrderNumber);
            }
        }
    }
}