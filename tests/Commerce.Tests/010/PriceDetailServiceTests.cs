using System;
using System.Linq;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Pricing;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>Price details saved through the price-detail service and copied into the price service.</summary>
    [Collection("ServiceLocator")]
    public class PriceDetailServiceTests
    {
        [Fact]
        public void Price_details_are_saved_read_copied_to_the_price_service_and_deleted()
        {
            using (var host = new CommerceDatabaseHost())
            {
                var details = host.Get<IPriceDetailService>();
                var prices = host.Get<IPriceService>();
                var key = new CatalogKey("Hat-" + Guid.NewGuid().ToString("N").Substring(0, 8));
                var from = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                PriceDetailValue Detail(string market, string currency, decimal amount) => new PriceDetailValue
                {
                    CatalogKey = key, MarketId = new MarketId(market), CustomerPricing = CustomerPricing.AllCustomers,
                    ValidFrom = from, MinQuantity = 0, UnitPrice = new Money(amount, new Currency(currency))
                };

                var saved = details.Save(new[] { Detail("US", "USD", 12m), Detail("SE", "SEK", 120m) });
                Assert.Equal(2, saved.Count);
                var us = saved.Single(d => d.MarketId == new MarketId("US"));
                Assert.Equal(12m, details.Get(us.PriceValueId).UnitPrice.Amount);
                Assert.Equal(120m, prices.GetDefaultPrice(new MarketId("SE"), DateTime.UtcNow, key, new Currency("SEK")).UnitPrice.Amount);

                var invalid = Detail("US", "USD", 1m);
                invalid.ValidUntil = from.AddDays(-1);
                Assert.Throws<InvalidOperationException>(() => details.Save(new[] { invalid }));

                details.Delete(saved.Select(d => d.PriceValueId));
                Assert.Null(details.Get(us.PriceValueId));
                Assert.Empty(prices.GetCatalogEntryPrices(key));
            }
        }
    }
}
