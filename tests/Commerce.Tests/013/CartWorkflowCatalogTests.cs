using System;
using System.Globalization;
using System.Linq;
using Commerce.Tests.Part010;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Website.Helpers;
using Xunit;

#pragma warning disable 618 // WorkflowResults is marked obsolete
namespace Commerce.Tests.Part013
{
    /// <summary>
    /// The cart-validate and cart-prepare workflows run by name, as the storefront runs them, on a basket of a small
    /// catalog read through the catalog system that the start-up builds for a program that is no web application.
    /// </summary>
    [Collection("ServiceLocator")]
    public class CartWorkflowCatalogTests : IDisposable
    {
        private readonly CultureInfo _culture = System.Threading.Thread.CurrentThread.CurrentCulture;

        /// <summary>The storefront's requests run in the visitor's culture, whose region gives the site's currency.</summary>
        public CartWorkflowCatalogTests() => System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

        public void Dispose() => System.Threading.Thread.CurrentThread.CurrentCulture = _culture;

        /// <summary>A basket of the catalog's two variations, 2 x 12.50 and 1 x 9, in a market where they are priced.</summary>
        private static CartHelper Basket(CommerceDatabaseHost host, SmallCatalog catalog, IMarket market)
        {
            var basket = new CartHelper(Cart.DefaultName, Guid.NewGuid(), market);
            var full = new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryFull);
            basket.AddEntry(CatalogContext.Current.GetCatalogEntry(catalog.VariationCode, full), 2m, false);
            basket.AddEntry(CatalogContext.Current.GetCatalogEntry(catalog.CrossSellCode, full), 1m, false);
            return basket;
        }

        private static IMarket Market(CommerceDatabaseHost host)
        {
            var marketId = new MarketId("W" + Guid.NewGuid().ToString("N").Substring(0, 7));
            var created = new MarketImpl(marketId) { MarketName = "Wines", MarketDescription = "Wines", DefaultCurrency = new Currency("USD"), DefaultLanguage = new CultureInfo("en"), IsEnabled = true };
            created.CurrenciesCollection.Add(new Currency("USD"));
            host.Get<IMarketService>().CreateMarket(created);
            return host.Get<IMarketService>().GetMarket(marketId);
        }

        [Theory]
        [InlineData(OrderGroupWorkflowManager.CartValidateWorkflowName)]
        [InlineData(OrderGroupWorkflowManager.CartPrepareWorkflowName)]
        public void AnEntryNoLongerForSaleLeavesTheBasketWithAWarningTheRestIsTotalledAndShippedFromTheCellar(string workflow)
        {
            using (var host = SmallCatalog.StartHost())
            {
                var market = Market(host);
                var catalog = SmallCatalog.Create(host, market.MarketId.Value);
                catalog.ListWarehouseFirst(host);
                var basket = Basket(host, catalog, market);
                var system = host.Get<ICatalogSystem>();
                var crossSell = system.GetCatalogEntryDto(catalog.CrossSellCode);
                crossSell.CatalogEntry[0].IsActive = false;
                system.SaveCatalogEntry(crossSell);

                var results = OrderGroupWorkflowManager.RunWorkflow(basket.Cart, workflow);

                Assert.Equal(new[] { catalog.VariationCode }, basket.LineItems.Select(l => l.Code));
                Assert.Contains(results.GetWarningsFromWorkflowResult(), w => w.Contains(catalog.CrossSellCode) && w.Contains("no longer for sale"));
                Assert.Equal(25m, basket.Cart.SubTotal);
                Assert.Equal(25m, basket.OrderForm.SubTotal);
                var shipment = basket.OrderForm.Shipments[0];
                Assert.Equal(catalog.WarehouseCode, shipment.WarehouseCode);
                Assert.Equal(catalog.WarehouseCode, basket.LineItems.Single().WarehouseCode);
                catalog.DeleteWarehouse(host);
            }
        }

        [Fact]
        public void ValidatingCutsALineOfMoreBottlesThanTheCellarHoldsToWhatItHolds()
        {
            using (var host = SmallCatalog.StartHost())
            {
                var market = Market(host);
                var catalog = SmallCatalog.Create(host, market.MarketId.Value);
                catalog.ListWarehouseFirst(host);
                var basket = Basket(host, catalog, market);
                basket.LineItems.Single(l => l.Code == catalog.CrossSellCode).Quantity = 7m;

                var results = OrderGroupWorkflowManager.RunWorkflow(basket.Cart, OrderGroupWorkflowManager.CartValidateWorkflowName);

                Assert.Equal(new[] { 2m, 6m }, basket.LineItems.Select(l => l.Quantity));
                Assert.Contains(results.GetWarningsFromWorkflowResult(), w => w.Contains(catalog.CrossSellCode) && w.Contains("changed to 6"));
                Assert.Equal(25m + 54m, basket.Cart.SubTotal);
                catalog.DeleteWarehouse(host);
            }
        }
    }
}
