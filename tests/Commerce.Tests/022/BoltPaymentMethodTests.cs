using System;
using System.Globalization;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Bolt;
using EPiServer.Commerce.Order;
using EPiServer.Core;
using EPiServer.Globalization;
using Mediachase.Commerce;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Commerce.Tests.Part022
{
    /// <summary>The Bolt payment option read from the payment methods kept on the database stand-in.</summary>
    [Collection("ServiceLocator")]
    public class BoltPaymentMethodTests
    {
        /// <summary>The visitor's market, a market of the test's own, which the visitor can change.</summary>
        private class VisitorMarket : ICurrentMarket
        {
            private string _marketId;
            public VisitorMarket(string marketId) { _marketId = marketId; }
            public IMarket GetCurrentMarket() => new MarketImpl(new MarketId(_marketId));
            public void SetCurrentMarket(MarketId marketId) => _marketId = marketId.Value;
        }

        private static Guid SaveBoltMethod(string marketId, string language)
        {
            var id = Guid.NewGuid();
            var dto = new PaymentMethodDto();
            dto.PaymentMethod.Rows.Add(id, "Bolt " + marketId, "Pay with Bolt", language, "Bolt", true, false, null, null, false, 1, DateTime.UtcNow, DateTime.UtcNow);
            dto.MarketPaymentMethods.Rows.Add(marketId, id);
            PaymentManager.SavePayment(dto);
            return id;
        }

        [Fact]
        public void The_markets_Bolt_method_is_read_from_the_database_and_another_market_gets_none()
        {
            var previous = ContentLanguage.PreferredCulture;
            using (new CommerceDatabaseHost())
            {
                try
                {
                    ContentLanguage.PreferredCulture = new CultureInfo("fi");
                    var market = "B" + Guid.NewGuid().ToString("N").Substring(0, 6);
                    SaveBoltMethod("O" + market, "fi");
                    var id = SaveBoltMethod(market, "fi");

                    var method = new BoltPaymentMethod(new ContentLanguageAccessor(), new VisitorMarket(market));
                    Assert.Equal(id, method.PaymentMethodId);
                    Assert.Equal("Bolt " + market, method.Name);
                    Assert.Equal("Pay with Bolt", method.Description);

                    var elsewhere = new BoltPaymentMethod(new ContentLanguageAccessor(), new VisitorMarket("N" + market));
                    Assert.Equal(Guid.Empty, elsewhere.PaymentMethodId);
                    Assert.Equal("", elsewhere.Name);
                }
                finally
                {
                    ContentLanguage.PreferredCulture = previous;
                }
            }
        }

        [Fact]
        public void The_method_AddBolt_registers_is_read_for_the_market_the_visitor_is_in_when_it_is_resolved()
        {
            var previous = ContentLanguage.PreferredCulture;
            using (new CommerceDatabaseHost())
            {
                try
                {
                    ContentLanguage.PreferredCulture = new CultureInfo("fi");
                    var market = "B" + Guid.NewGuid().ToString("N").Substring(0, 6);
                    var id = SaveBoltMethod(market, "fi");
                    var otherId = SaveBoltMethod("O" + market, "fi");
                    var visitor = new VisitorMarket(market);
                    var services = new ServiceCollection();
                    services.AddSingleton<ICurrentMarket>(visitor);
                    services.AddSingleton<IContentLanguageAccessor, ContentLanguageAccessor>();
                    var provider = services.AddBolt().BuildServiceProvider();

                    Assert.Equal(id, provider.GetRequiredService<IPaymentMethod>().PaymentMethodId);
                    visitor.SetCurrentMarket(new MarketId("O" + market));
                    Assert.Equal(otherId, provider.GetRequiredService<IPaymentMethod>().PaymentMethodId);
                }
                finally
                {
                    ContentLanguage.PreferredCulture = previous;
                }
            }
        }
    }
}
