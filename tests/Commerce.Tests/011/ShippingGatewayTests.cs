using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Commerce.Tests.Part010;
using Commerce.Tests.Part015;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Xunit;

namespace Commerce.Tests.Part011
{
    /// <summary>
    /// The shipping plug-ins, loaded by their shipping method's gateway class name, rating a shipment from the method
    /// and its rate cases in the database stand-in; the item weights come from the catalog context, which refuses them.
    /// </summary>
    [Collection("ServiceLocator")]
    public class ShippingGatewayTests
    {
        private static Guid SaveMethod(string className, decimal basePrice, string language)
        {
            Guid optionId = Guid.NewGuid(), methodId = Guid.NewGuid();
            var dto = new ShippingMethodDto();
            dto.ShippingOption.Rows.Add(optionId, "Option " + methodId, className);
            dto.ShippingMethod.Rows.Add(methodId, optionId, language, "Ground", "Ground shipping", basePrice, "USD", true, false, 0);
            ShippingManager.SaveShipping(dto);
            return methodId;
        }

        private const string WeightGateway = "Mediachase.Commerce.Plugins.Shipping.WeightJurisdictionGateway, Mediachase.Commerce.Plugins.Shipping";

        private static ShippingRate Rate(Guid methodId, IMarket market, InMemoryShipment shipment, ref string message)
        {
            // As the storefront's checkout does it: the gateway type from the method's shipping option.
            var method = ShippingManager.GetShippingMethod(methodId).ShippingMethod[0];
            var gateway = (IShippingPlugin)Activator.CreateInstance(Type.GetType(method.ShippingOptionRow.ClassName, true));
            return gateway.GetRate(market, methodId, shipment, ref message);
        }

        [Fact]
        public void TheWeightGatewayAddsTheCaseOfTheShipmentsAddressIsRefusedTheWeightsAndTheGenericGatewayGivesTheBasePrice()
        {
            using (new CommerceDatabaseHost())
            {
                const string language = "en";
                Guid weighed = SaveMethod(WeightGateway, 5m, language);
                Guid flat = SaveMethod("Mediachase.Commerce.Plugins.Shipping.Generic.GenericGateway, Mediachase.Commerce.Plugins.Shipping", 4m, language);

                PaymentAndShippingMethodTests.SaveWashingtonCases(weighed);

                // The weight of an entry is read through the catalog context, which no licence lets through.
                var shipment = new InMemoryShipment { ShippingAddress = new InMemoryOrderAddress { CountryCode = "USA", RegionCode = "WA", City = "Seattle", PostalCode = "98101" } };
                shipment.LineItems.Add(new InMemoryLineItem { Code = "wine", Quantity = 4m });
                string message = null;
                Assert.Throws<LicenseException>(() => Rate(weighed, null, shipment, ref message));

                // An item with no code weighs nothing: the case from 0 applies in Washington, 5 + 2.50, and none elsewhere.
                shipment.LineItems.Clear();
                shipment.LineItems.Add(new InMemoryLineItem { Quantity = 4m });
                Assert.Equal(new Money(7.5m, new Currency("USD")), Rate(weighed, null, shipment, ref message).Money);
                shipment.ShippingAddress.RegionCode = "OR";
                Assert.Equal(new Money(5m, new Currency("USD")), Rate(weighed, null, shipment, ref message).Money);
                Assert.Null(message);

                var market = new MarketImpl(new MarketId("GEN"));
                market.LanguagesCollection.Add(new CultureInfo("sv"));
                market.LanguagesCollection.Add(new CultureInfo(language));
                ShippingRate rate = Rate(flat, market, shipment, ref message);
                Assert.Equal(new Money(4m, new Currency("USD")), rate.Money);
                Assert.Equal("Ground shipping", rate.Name);

                Assert.Null(Rate(flat, new MarketImpl(new MarketId("NONE")), shipment, ref message));
                Assert.Equal("The shipping method could not be loaded.", message);
            }
        }

        [Fact]
        public void TheWeightGatewayWeighsEachLineOfACartShipmentByItsEntryPastTheLicenceCheck()
        {
            using (var host = SmallCatalog.StartHost())
            {
                var c = SmallCatalog.Create(host);
                Guid methodId = SaveMethod(WeightGateway, 5m, "en");
                PaymentAndShippingMethodTests.SaveWashingtonCases(methodId);

                // A cart as the storefront's checkout rates it: lines of the catalog's entries in its shipment to Seattle.
                var factory = host.Get<IOrderFactory>();
                var cart = host.Get<IOrderRepository>().Create<ICart>(Guid.NewGuid(), Cart.DefaultName);
                foreach (var line in new[] { Tuple.Create(c.VariationCode, 5m), Tuple.Create(c.CrossSellCode, 4m), Tuple.Create(c.ProductCode, 3m), Tuple.Create("No-" + c.Suffix, 9m) })
                {
                    var item = factory.CreateLineItem(line.Item1);
                    item.Quantity = line.Item2;
                    cart.AddLineItem(item);
                }
                var address = factory.CreateOrderAddress();
                address.Id = "Home";
                address.CountryCode = "USA";
                address.RegionCode = "WA";
                address.City = "Seattle";
                var shipment = (Shipment)cart.GetFirstShipment();
                ((EPiServer.Commerce.Order.IShipment)shipment).ShippingAddress = address;
                var gateway = (IShippingGateway)Activator.CreateInstance(Type.GetType(ShippingManager.GetShippingMethod(methodId).ShippingMethod[0].ShippingOptionRow.ClassName, true));

                // 1.2 kg a bottle: 5 + 4 bottles weigh 10.8, over the case from 10; the product (no variation) and an
                // unknown code weigh nothing.
                string message = null;
                Assert.Equal(new Money(12m, new Currency("USD")), gateway.GetRate(null, methodId, shipment, ref message).Money);
                shipment.LineItems.Remove(shipment.LineItems.First(l => l.Code == c.VariationCode));
                Assert.Equal(new Money(7.5m, new Currency("USD")), gateway.GetRate(null, methodId, shipment, ref message).Money);
                Assert.Null(message);
            }
        }
    }
}
