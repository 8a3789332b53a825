using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using Commerce.Tests.Part010;
using Commerce.Tests.Part012;
using Commerce.Tests.Part015;
using EPiServer.Commerce.Order.Internal;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Xunit;

namespace Commerce.Tests.Part011
{
    /// <summary>
    /// The shipping plug-ins, loaded by their shipping method's gateway class name, rating a shipment from the method
    /// and its rate cases in the database stand-in; the item weights come from a catalog held in memory.
    /// </summary>
    [Collection("ServiceLocator")]
    public class ShippingGatewayTests
    {
        /// <summary>Answers the entry-by-code look-up with one entry and its variation weight.</summary>
        private class WeightCatalog : System.Runtime.Remoting.Proxies.RealProxy
        {
            public readonly Dictionary<string, double> Weights = new Dictionary<string, double>();

            public WeightCatalog() : base(typeof(ICatalogSystem)) { }

            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
            {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
                if (call.MethodName != nameof(ICatalogSystem.GetCatalogEntryDto) || !(call.InArgs[0] is string))
                {
                    throw new NotSupportedException(call.MethodName);
                }

                var dto = new CatalogEntryDto();
                double weight;
                if (Weights.TryGetValue((string)call.InArgs[0], out weight))
                {
                    var entry = dto.CatalogEntry.NewRow();
                    entry["CatalogEntryId"] = dto.CatalogEntry.Rows.Count + 1;
                    entry["Code"] = call.InArgs[0];
                    dto.CatalogEntry.Rows.Add(entry);
                    var variation = dto.Variation.NewVariationRow();
                    variation.CatalogEntryId = (int)entry["CatalogEntryId"];
                    variation.Weight = weight;
                    dto.Variation.AddVariationRow(variation);
                }
                return new System.Runtime.Remoting.Messaging.ReturnMessage(dto, null, 0, call.LogicalCallContext, call);
            }
        }

        private static Guid SaveMethod(string className, decimal basePrice, string language)
        {
            Guid optionId = Guid.NewGuid(), methodId = Guid.NewGuid();
            var dto = new ShippingMethodDto();
            dto.ShippingOption.Rows.Add(optionId, "Option " + methodId, className);
            dto.ShippingMethod.Rows.Add(methodId, optionId, language, "Ground", "Ground shipping", basePrice, "USD", true, false, 0);
            ShippingManager.SaveShipping(dto);
            return methodId;
        }

        private static ShippingRate Rate(Guid methodId, IMarket market, InMemoryShipment shipment, ref string message)
        {
            // As the storefront's checkout does it: the gateway type from the method's shipping option.
            var method = ShippingManager.GetShippingMethod(methodId).ShippingMethod[0];
            var gateway = (IShippingPlugin)Activator.CreateInstance(Type.GetType(method.ShippingOptionRow.ClassName, true));
            return gateway.GetRate(market, methodId, shipment, ref message);
        }

        [Fact]
        public void TheWeightGatewayAddsTheCaseOfTheShipmentsWeightAndAddressAndTheGenericGatewayGivesTheBasePrice()
        {
            using (new CommerceDatabaseHost())
            {
                const string language = "en";
                Guid weighed = SaveMethod("Mediachase.Commerce.Plugins.Shipping.WeightJurisdictionGateway, Mediachase.Commerce.Plugins.Shipping", 5m, language);
                Guid flat = SaveMethod("Mediachase.Commerce.Plugins.Shipping.Generic.GenericGateway, Mediachase.Commerce.Plugins.Shipping", 4m, language);

                // The rate cases: 2.50 from weight 0 and 7.00 from weight 10, in Washington state.
                using (var connection = new SqlConnection(DatabaseHost.ConnectionString))
                {
                    connection.Open();
                    var command = new SqlCommand(
                        "insert into JurisdictionGroup (DisplayName, JurisdictionType) values (@Name, 2); declare @g int; set @g = scope_identity(); " +
                        "insert into Jurisdiction (DisplayName, CountryCode, StateProvinceCode, JurisdictionType) values (@Name, 'USA', 'WA', 2); " +
                        "insert into JurisdictionRelation (JurisdictionId, JurisdictionGroupId) values (scope_identity(), @g); " +
                        "insert into ShippingMethodCase (ShippingMethodId, JurisdictionGroupId, Total, Charge) values (@Method, @g, 0, 2.5); " +
                        "insert into ShippingMethodCase (ShippingMethodId, JurisdictionGroupId, Total, Charge) values (@Method, @g, 10, 7);", connection);
                    command.Parameters.AddWithValue("@Name", "Washington " + weighed);
                    command.Parameters.AddWithValue("@Method", weighed);
                    command.ExecuteNonQuery();
                }

                var catalog = new WeightCatalog();
                catalog.Weights["wine"] = 1.5;
                catalog.Weights["glass"] = 2;
                IServiceLocator hostLocator = ServiceLocator.Current;
                ServiceLocator.SetLocator(new OverridingLocator(hostLocator, new Dictionary<Type, object> { { typeof(ICatalogSystem), catalog.GetTransparentProxy() } }));
                try
                {
                    var shipment = new InMemoryShipment { ShippingAddress = new InMemoryOrderAddress { CountryCode = "USA", RegionCode = "WA", City = "Seattle", PostalCode = "98101" } };
                    shipment.LineItems.Add(new InMemoryLineItem { Code = "wine", Quantity = 4m });
                    shipment.LineItems.Add(new InMemoryLineItem { Code = "glass", Quantity = 1m });
                    string message = null;

                    // 4 x 1.5 + 2 = 8 falls in the case from 0: 5 + 2.50.
                    Assert.Equal(new Money(7.5m, new Currency("USD")), Rate(weighed, null, shipment, ref message).Money);
                    shipment.LineItems.Add(new InMemoryLineItem { Code = "glass", Quantity = 1m });
                    Assert.Equal(new Money(12m, new Currency("USD")), Rate(weighed, null, shipment, ref message).Money);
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
                finally
                {
                    ServiceLocator.SetLocator(hostLocator);
                }
            }
        }
    }
}
