using System;
using System.ComponentModel;
using System.Linq;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable;
using Mediachase.Commerce;
using Mediachase.Commerce.Website;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The visitor's market, kept in the profile, and the visitor's basket in it: the mini-cart service and the basket
    /// summary unit, as the pages call them.
    /// </summary>
    [Collection("ServiceLocator")]
    public class VisitorBasketTests
    {
        private readonly string _suffix = Guid.NewGuid().ToString("N").Substring(0, 6);

        [Fact]
        public void TheMarketIsReadFromTheProfileAndAVisitorWithoutOneGetsTheDefaultMarketAndItsCurrency()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            using (var visitor = new StorefrontVisitor(host, currency: "EUR"))
            {
                var storage = new MarketStorage();
                Assert.Equal(visitor.Market.MarketId, storage.GetCurrentMarket().MarketId);
                Assert.Contains(storage.GetAvailableMarkets(), m => m.MarketId == visitor.Market.MarketId);
                Assert.DoesNotContain(storage.GetAvailableMarkets(), m => m.MarketId == MarketId.Default);

                SiteContext.Current.Currency = new Currency("EUR");
                visitor.Profile["MarketId"] = null;
                Assert.Equal(MarketId.Default, new MarketStorage().GetCurrentMarket().MarketId);
                Assert.Equal("DEFAULT", visitor.Profile["MarketId"]);
                Assert.Equal(new Currency("USD"), SiteContext.Current.Currency);
            }
        }

        /// <summary>The basket summary unit as the basket page renders it: its totals' literals after PreRender.</summary>
        private sealed class Summary : BasketSummary
        {
            public string[] Totals()
            {
                LiteralSubTotal = new Literal();
                LiteralOrderDiscount = new Literal();
                LiteralCompanyDiscount = new Literal();
                LiteralTotalOrder = new Literal();
                OnPreRender(EventArgs.Empty);
                return new[] { LiteralSubTotal.Text, LiteralOrderDiscount.Text, LiteralCompanyDiscount.Text, LiteralTotalOrder.Text };
            }
        }

        [Fact]
        public void TheBasketSummaryTotalsTheMembersBasketLessItsDiscountsWhileTheMiniCartValidatesItAgainstTheCatalog()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            using (new StorefrontVisitor(host, "ann" + _suffix))
            {
                // No basket yet: the mini-cart shows none, without validating; the summary is hidden.
                var empty = new MiniCartService().ObtainMiniCartContent();
                Assert.Equal(0m, empty.ItemCount);
                Assert.Equal("$0.00", empty.FormattedSubtotal);
                var hidden = new Summary();
                Assert.Equal(new[] { "$0.00", "$0.00", "$0.00", "$0.00" }, hidden.Totals());
                Assert.False(hidden.Visible);
            }
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            using (var visitor = new StorefrontVisitor(host, "bob" + _suffix))
            {
                var basket = visitor.Basket(_suffix);
                // The line's own discount and its share of an order discount; the form's totals its lines' discounts.
                basket.LineItems.First().LineItemDiscountAmount = 3m;
                basket.LineItems.First().OrderLevelDiscountAmount = 2m;
                basket.OrderForm.DiscountAmount = 5m;
                basket.Cart.AcceptChanges();

                var summary = new Summary();
                Assert.Equal(new[] { "$40.00", "$5.00", "$0.00", "$35.00" }, summary.Totals());
                Assert.True(summary.Visible);
                // The cart-validate workflow reads the entries from the catalog, whose licence check refuses.
                Assert.Throws<LicenseException>(() => new MiniCartService().ObtainMiniCartContent());
            }
        }
    }
}
