using System;
using System.Linq;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Pricing;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>Prices stored and read through the price service that the commerce start-up registers.</summary>
    [Collection("ServiceLocator")]
    public class PriceServiceTests
    {
        private static IPriceValue Price(CatalogKey key, string market, CustomerPricing pricing, decimal minQuantity, decimal amount, string currency) =>
            new PriceValue
            {
                CatalogKey = key,
                MarketId = new MarketId(market),
                CustomerPricing = pricing,
                ValidFrom = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc),
                MinQuantity = minQuantity,
                UnitPrice = new Money(amount, new Currency(currency))
            };

        [Fact]
        public void Prices_for_two_markets_are_set_read_by_customer_group_and_quantity_and_deleted()
        {
            using (var host = new CommerceDatabaseHost())
            {
                var service = host.Get<IPriceService>();
                var key = new CatalogKey("Shirt-" + Guid.NewGuid().ToString("N").Substring(0, 8));
                var vip = new CustomerPricing(CustomerPricing.PriceType.PriceGroup, "VIP");
                service.SetCatalogEntryPrices(key, new[]
                {
                    Price(key, "US", CustomerPricing.AllCustomers, 0, 20m, "USD"),
                    Price(key, "US", CustomerPricing.AllCustomers, 10, 18m, "USD"),
                    Price(key, "US", vip, 0, 15m, "USD"),
                    Price(key, "SE", CustomerPricing.AllCustomers, 0, 200m, "SEK")
                });

                Assert.Equal(4, service.GetCatalogEntryPrices(key).Count());
                var now = DateTime.UtcNow;
                Assert.Equal(20m, service.GetDefaultPrice(new MarketId("US"), now, key, new Currency("USD")).UnitPrice.Amount);
                Assert.Equal(200m, service.GetDefaultPrice(new MarketId("SE"), now, key, new Currency("SEK")).UnitPrice.Amount);

                var forTwelve = service.GetPrices(new MarketId("US"), now, key,
                    new PriceFilter { Quantity = 12, Currencies = new[] { new Currency("USD") }, CustomerPricing = new[] { CustomerPricing.AllCustomers, vip } }).ToList();
                Assert.Equal(18m, forTwelve.Single(p => p.CustomerPricing.Equals(CustomerPricing.AllCustomers)).UnitPrice.Amount);
                Assert.Equal(15m, forTwelve.Min(p => p.UnitPrice.Amount));
                Assert.Empty(service.GetPrices(new MarketId("US"), now, key, new PriceFilter { Quantity = 1, Currencies = new[] { new Currency("SEK") } }));

                // A price whose key is not among the keys given is refused, and nothing is written.
                Assert.Throws<InvalidOperationException>(() => service.SetCatalogEntryPrices(new CatalogKey("Other"), new[] { Price(key, "US", CustomerPricing.AllCustomers, 0, 1m, "USD") }));

                service.SetCatalogEntryPrices(key, Enumerable.Empty<IPriceValue>());
                Assert.Empty(service.GetCatalogEntryPrices(key));
            }
        }
    }
}
