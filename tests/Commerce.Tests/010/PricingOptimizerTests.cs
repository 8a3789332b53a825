using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Pricing;
using Mediachase.Commerce.Pricing.Database;
using Xunit;

namespace Commerce.Tests.Part010
{
    public class PricingOptimizerTests
    {
        private static readonly DateTime Start = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private static readonly DateTime SaleStart = Start.AddMonths(2);
        private static readonly DateTime SaleEnd = Start.AddMonths(3);

        private static PriceValue Price(decimal amount, decimal minQuantity, DateTime from, DateTime? until = null, string market = "DEFAULT")
        {
            return new PriceValue
            {
                CatalogKey = new CatalogKey("SKU-1"),
                MarketId = new MarketId(market),
                CustomerPricing = CustomerPricing.AllCustomers,
                ValidFrom = from,
                ValidUntil = until,
                MinQuantity = minQuantity,
                UnitPrice = new Money(amount, "USD")
            };
        }

        // A list price of 10, 8 from ten items and a sale price of 9 for one month.
        private static readonly IPriceValue[] Prices =
        {
            Price(10m, 0, Start), Price(8m, 10, Start), Price(9m, 0, SaleStart, SaleEnd)
        };

        private static readonly string[] Expected =
        {
            // amount, from quantity, to quantity, from, until
            "10 0-10 " + Start + "-" + SaleStart,
            "9 0-10 " + SaleStart + "-" + SaleEnd,
            "10 0-10 " + SaleEnd + "-",
            "8 10- " + Start + "-"
        };

        private static string Describe(decimal amount, decimal min, decimal? max, DateTime from, DateTime? until)
        {
            return $"{amount:0} {min:0}-{max:0} {from}-{until}";
        }

        [Fact]
        public void DefaultOptimizerKeepsTheCheapestPricePerQuantityAndPeriod()
        {
            var optimized = new DefaultPriceOptimizer().OptimizePrices(Prices)
                .Select(p => Describe(p.UnitPrice.Amount, p.MinQuantity, p.MaxQuantity, p.ValidFrom, p.ValidUntil));

            Assert.Equal(Expected.OrderBy(x => x), optimized.OrderBy(x => x));
        }

        [Fact]
        public void GroupOptimizerGivesTheSameRanges()
        {
            var optimized = PriceGroupOptimizer.Instance.OptimizePrices(Prices)
                .Select(p => Describe(p.UnitPrice.Amount, p.MinQuantity, p.MaxQuantity, p.ValidFrom, p.ValidUntil));

            Assert.Equal(Expected.OrderBy(x => x), optimized.OrderBy(x => x));
        }

        [Fact]
        public void AQuantityBreakThatEndsLeavesTheLaterPeriodOpenForAllQuantities()
        {
            var prices = new IPriceValue[] { Price(10m, 0, Start), Price(8m, 10, Start, SaleStart) };
            var expected = new[] { "10 0-10 " + Start + "-" + SaleStart, "10 0- " + SaleStart + "-", "8 10- " + Start + "-" + SaleStart };

            Assert.Equal(expected.OrderBy(x => x), new DefaultPriceOptimizer().OptimizePrices(prices)
                .Select(p => Describe(p.UnitPrice.Amount, p.MinQuantity, p.MaxQuantity, p.ValidFrom, p.ValidUntil)).OrderBy(x => x));
            Assert.Equal(expected.OrderBy(x => x), PriceGroupOptimizer.Instance.OptimizePrices(prices)
                .Select(p => Describe(p.UnitPrice.Amount, p.MinQuantity, p.MaxQuantity, p.ValidFrom, p.ValidUntil)).OrderBy(x => x));
        }

        [Fact]
        public void PricesOfOtherMarketsDoNotCompete()
        {
            var optimized = new DefaultPriceOptimizer().OptimizePrices(new IPriceValue[] { Price(10m, 0, Start), Price(1m, 0, Start, market: "OTHER") }).ToList();

            Assert.Equal(2, optimized.Count);
            Assert.Equal(10m, optimized.Single(p => p.MarketId.Equals(new MarketId("DEFAULT"))).UnitPrice.Amount);
        }
    }
}
