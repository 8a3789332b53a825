using System.Globalization;
using System.Linq;
using Commerce.Tests.Part015;
using Mediachase.Commerce;
using Mediachase.Commerce.Markets;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>Markets stored through the market service that the commerce start-up registers.</summary>
    [Collection("ServiceLocator")]
    public class MarketServiceTests
    {
        [Fact]
        public void A_market_is_created_read_updated_disabled_and_deleted_with_its_currencies_languages_and_countries()
        {
            using (var host = new CommerceDatabaseHost())
            {
                var service = host.Get<IMarketService>();
                var id = new MarketId("M" + System.Guid.NewGuid().ToString("N").Substring(0, 6));
                var market = new MarketImpl(id)
                {
                    MarketName = "Nordic",
                    MarketDescription = "Sweden and Norway",
                    DefaultCurrency = new Currency("SEK"),
                    DefaultLanguage = new CultureInfo("sv"),
                    IsEnabled = true
                };
                market.CurrenciesCollection.Add(new Currency("NOK"));
                market.LanguagesCollection.Add(new CultureInfo("nb"));
                market.CountriesCollection.Add("SWE");
                market.CountriesCollection.Add("NOR");
                service.CreateMarket(market);

                var loaded = service.GetMarket(id);
                Assert.Equal("Nordic", loaded.MarketName);
                Assert.Equal(new[] { "NOK", "SEK" }, loaded.Currencies.Select(c => c.CurrencyCode).OrderBy(c => c));
                Assert.Equal(new[] { "nb", "sv" }, loaded.Languages.Select(l => l.Name).OrderBy(l => l));
                Assert.Equal(new[] { "NOR", "SWE" }, loaded.Countries.OrderBy(c => c));
                Assert.Contains(service.GetAllMarkets(), m => m.MarketId == id);

                var changed = new MarketImpl(loaded) { MarketName = "Sweden", IsEnabled = false };
                changed.CountriesCollection.Remove("NOR");
                service.UpdateMarket(changed);
                loaded = service.GetMarket(id);
                Assert.Equal("Sweden", loaded.MarketName);
                Assert.False(loaded.IsEnabled);
                Assert.Equal(new[] { "SWE" }, loaded.Countries);

                Assert.ThrowsAny<System.Exception>(() => service.CreateMarket(market));

                service.DeleteMarket(id);
                Assert.Null(service.GetMarket(id));
            }
        }
    }
}
