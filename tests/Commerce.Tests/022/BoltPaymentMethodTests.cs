using System;
using System.Globalization;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Bolt;
using EPiServer.Core;
using EPiServer.Globalization;
using Mediachase.Commerce;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Xunit;

namespace Commerce.Tests.Part022
{
    /// <summary>The Bolt payment option read from the payment methods kept on the database stand-in.</summary>
    [Collection("ServiceLocator")]
    public class BoltPaymentMethodTests
    {
        /// <summary>The visitor's market, a market of the test's own.</summary>
        private class VisitorMarket : ICurrentMarket
        {
            private readonly string _marketId;
            public VisitorMarket(string marketId) { _marketId = marketId; }
            public IMarket GetCurrentMarket() => new MarketImpl(new MarketId(_marketId));
            public void SetCurrentMarket(MarketId marketId) => throw new NotSupportedException();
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
    }
}
