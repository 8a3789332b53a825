using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Services;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Website.Helpers;
using Xunit;
using PromotionHelper = EPiServer.Business.Commerce.Welvoria.Helpers.PromotionHelper;

namespace Commerce.Tests.Part001
{
    // The product page's buy box: list and discount price, the saving, the quantities still open given the
    // visitor's cart in the database stand-in, the promotions and the compare-list flag.
    [Collection("ServiceLocator")]
    public class BuyModuleTests : IStoreHelper
    {
        private class NamedPromotions : PromotionHelper
        {
            public NamedPromotions() : base(null, null, null, null, null, null, new Currency("USD"), MarketId.Default)
            {
            }

            public override IEnumerable<string> GetPromotionsName(Entry entry, string languageCode)
            {
                return new[] { "Spring " + languageCode };
            }
        }

        [Fact]
        public void TheBuyModuleShowsPricesSavingOpenQuantitiesPromotionsAndTheCompareFlag()
        {
            using (var host = new CommerceDatabaseHost())
            {
                var marketId = new MarketId("B" + Guid.NewGuid().ToString("N").Substring(0, 6));
                var created = new MarketImpl(marketId) { MarketName = "Shop", MarketDescription = "Shop", DefaultCurrency = new Currency("USD"), DefaultLanguage = new CultureInfo("en"), IsEnabled = true };
                created.CurrenciesCollection.Add(new Currency("USD"));
                host.Get<IMarketService>().CreateMarket(created);
                IMarket market = host.Get<IMarketService>().GetMarket(marketId);
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                try
                {
                    var red = new Entry { ID = "red", Name = "red", IsActive = true, StartDate = DateTime.Now.AddDays(-1), EndDate = DateTime.Now.AddDays(1), ItemAttributes = new ItemAttributes { MinQuantity = 1, MaxQuantity = 6 } };
                    var cart = new CartHelper(Cart.DefaultName, Guid.NewGuid(), market);
                    cart.AddEntry(red, 2, false);
                    var controller = new BuyModuleController((code, responseGroup) => code == "red" ? red : null, new NamedPromotions(),
                        code => new ResultMessage { IsSuccess = code == "red" }, cart, new ProductHelper(new Currency("USD"), null, null), this);

                    BuyModuleItemResult result = controller.GetBuyModuleInformation("red", "en");

                    Assert.True(result.IsSuccess);
                    Assert.Equal(new Money(20m, new Currency("USD")).ToString(), result.MainPrice);
                    Assert.Equal(new Money(15m, new Currency("USD")).ToString(), result.DiscountPrice);
                    Assert.Equal("25%", result.DiscountPercent);
                    Assert.Equal(new Money(5m, new Currency("USD")).ToString(), result.DiscountAmount);
                    // Six at most, two already in the cart.
                    Assert.Equal(new[] { 1, 2, 3, 4 }, result.Quantities);
                    Assert.Equal(new[] { "Spring en" }, result.Promotions);
                    Assert.True(result.IsInCompareList);

                    // An empty code or language, or an unknown entry, gives no buy box.
                    Assert.False(controller.GetBuyModuleInformation("", "en").IsSuccess);
                    Assert.False(controller.GetBuyModuleInformation("red", null).IsSuccess);
                    Assert.False(controller.GetBuyModuleInformation("blue", "en").IsSuccess);
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }

        public Price GetCurrentPrice(Entry entry) { return new Price(new Money(20m, new Currency("USD"))); }

        public Price GetDiscountPrice(Entry entry, Price mainPrice) { return new Price(new Money(15m, new Currency("USD"))); }

        public Price GetCurrentPrice(Entry entry, int minQuantity) { throw new NotSupportedException(); }

        public Price GetDiscountPrice(Entry entry) { throw new NotSupportedException(); }

        public Price GetSalePrice(Entry entry, decimal quantity) { throw new NotSupportedException(); }

        public string GetEntryPath(Entry entry) { throw new NotSupportedException(); }

        public string GetEntryDisplayName(Entry entry) { throw new NotSupportedException(); }

        public string GetThumbnailImageLink(Entry entry) { throw new NotSupportedException(); }
    }
}
