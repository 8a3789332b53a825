using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Commerce.Tests.Part015;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>Payment and shipping methods kept through their managers on the database stand-in.</summary>
    [Collection("ServiceLocator")]
    public class PaymentAndShippingMethodTests
    {
        [Fact]
        public void A_payment_method_is_saved_with_parameters_and_markets_and_listed_by_language_and_market()
        {
            using (new CommerceDatabaseHost())
            {
                var id = Guid.NewGuid();
                var language = "l" + id.ToString("N").Substring(0, 6);
                var dto = new PaymentMethodDto();
                var method = dto.PaymentMethod.NewPaymentMethodRow();
                method.PaymentMethodId = id;
                method.Name = "Invoice";
                method.LanguageId = language;
                method.SystemKeyword = "Invoice";
                method.IsActive = true;
                method.IsDefault = false;
                method.SupportsRecurring = false;
                method.Ordering = 1;
                method["Created"] = method["Modified"] = DateTime.UtcNow;
                dto.PaymentMethod.Rows.Add(method);
                dto.PaymentMethodParameter.Rows.Add(id, "DueDays", "30");
                dto.MarketPaymentMethods.Rows.Add("S" + language.Substring(1), id);
                PaymentManager.SavePayment(dto);

                var byLanguage = PaymentManager.GetPaymentMethods(language);
                Assert.Equal("Invoice", byLanguage.PaymentMethod.Single().Name);
                Assert.Equal("30", byLanguage.PaymentMethodParameter.Cast<DataRow>().Single()["Value"]);
                Assert.Equal(id, PaymentManager.GetPaymentMethodsByMarket("S" + language.Substring(1)).PaymentMethod.Single().PaymentMethodId);
                Assert.Empty(PaymentManager.GetPaymentMethodsByMarket("N" + language.Substring(1)).PaymentMethod);
                Assert.Equal("Invoice", PaymentManager.GetPaymentMethodBySystemName("invoice", language).PaymentMethod.Single().SystemKeyword);

                var stored = PaymentManager.GetPaymentMethod(id);
                stored.PaymentMethod.Single().IsActive = false;
                PaymentManager.SavePayment(stored);
                Assert.Empty(PaymentManager.GetPaymentMethods(language).PaymentMethod);
                Assert.Single(PaymentManager.GetPaymentMethods(language, true).PaymentMethod);

                var duplicate = new PaymentMethodDto();
                duplicate.PaymentMethod.Rows.Add(id, "Again", null, language, "Invoice", true, false, null, null, false, 2, DateTime.UtcNow, DateTime.UtcNow);
                Assert.ThrowsAny<Exception>(() => PaymentManager.SavePayment(duplicate));
            }
        }

        [Fact]
        public void A_shipping_method_is_saved_for_a_market_and_its_cases_give_the_rates_for_an_address()
        {
            using (new CommerceDatabaseHost())
            {
                Guid optionId = Guid.NewGuid(), methodId = Guid.NewGuid();
                var market = "M" + methodId.ToString("N").Substring(0, 6);
                var dto = new ShippingMethodDto();
                dto.ShippingOption.Rows.Add(optionId, "Weight and jurisdiction", "Mediachase.Commerce.Plugins.Shipping.WeightJurisdictionGateway, Mediachase.Commerce.Plugins.Shipping");
                dto.ShippingMethod.Rows.Add(methodId, optionId, "en", "Ground", "Ground shipping", 5m, "USD", true, false, 0);
                dto.MarketShippingMethods.Rows.Add(market, methodId);
                ShippingManager.SaveShipping(dto);

                var byMarket = ShippingManager.GetShippingMethodsByMarket(market, false);
                Assert.Equal(5m, byMarket.ShippingMethod.FindByShippingMethodId(methodId).BasePrice);
                Assert.Equal(optionId, byMarket.ShippingMethod.FindByShippingMethodId(methodId).ShippingOptionRow["ShippingOptionId"]);
                Assert.Contains(ShippingManager.GetShippingMethods("en").ShippingMethod.Cast<DataRow>(), r => (Guid)r["ShippingMethodId"] == methodId);
                Assert.Empty(ShippingManager.GetShippingMethodsByMarket(market + "X", false).ShippingMethod);

                var packages = new ShippingMethodDto();
                var package = packages.Package.NewPackageRow();
                package["Name"] = "Box " + market;
                packages.Package.Rows.Add(package);
                ShippingManager.SavePackage(packages);
                Assert.True(ShippingManager.GetShippingPackageIdByName("Box " + market) > 0);

                SaveWashingtonCases(methodId);

                var cases = ShippingManager.GetShippingMethodCases(methodId, "USA", "WA", "98101", null, null, "Seattle", 12m);
                Assert.Equal(new[] { 2.5, 7.0 }, cases.Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r["Charge"])));
                Assert.Single(ShippingManager.GetShippingMethodCases(methodId, "USA", "WA", "98101", null, null, "Seattle", 3m).Rows);
                Assert.Empty(ShippingManager.GetShippingMethodCases(methodId, "USA", "OR", "97201", null, null, "Portland", 12m).Rows);
            }
        }

        /// <summary>The method's rate cases: 2.50 from weight 0 and 7.00 from weight 10, in Washington state.</summary>
        internal static void SaveWashingtonCases(Guid methodId)
        {
            using (var connection = new SqlConnection(DatabaseHost.ConnectionString))
            {
                connection.Open();
                var command = new SqlCommand(
                    "insert into JurisdictionGroup (DisplayName, JurisdictionType) values (@Name, 2); declare @g int; set @g = scope_identity(); " +
                    "insert into Jurisdiction (DisplayName, CountryCode, StateProvinceCode, JurisdictionType) values (@Name, 'USA', 'WA', 2); " +
                    "insert into JurisdictionRelation (JurisdictionId, JurisdictionGroupId) values (scope_identity(), @g); " +
                    "insert into ShippingMethodCase (ShippingMethodId, JurisdictionGroupId, Total, Charge) values (@Method, @g, 0, 2.5); " +
                    "insert into ShippingMethodCase (ShippingMethodId, JurisdictionGroupId, Total, Charge) values (@Method, @g, 10, 7);", connection);
                command.Parameters.AddWithValue("@Name", "Washington " + methodId);
                command.Parameters.AddWithValue("@Method", methodId);
                command.ExecuteNonQuery();
            }
        }
    }
}
