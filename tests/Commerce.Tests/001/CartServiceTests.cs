using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Services;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Website.Helpers;
using Xunit;

namespace Commerce.Tests.Part001
{
    // The cart service adds entries to a customer's cart saved in the database stand-in, behind the
    // anti-forgery token that the pages keep in the session and the "AntiForgery" cookie.
    [Collection("ServiceLocator")]
    public class CartServiceTests : IDisposable, ILanguageManager
    {
        private static void StartRequest()
        {
            if (AppDomain.CurrentDomain.GetData(".appVPath") == null)
            {
                AppDomain.CurrentDomain.SetData(".appVPath", "/");
                AppDomain.CurrentDomain.SetData(".appPath", Path.GetTempPath());
            }
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current,
                new HttpSessionStateContainer("cart", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
        }

        public void Dispose()
        {
            HttpContext.Current = null;
        }

        public string Translate(string key)
        {
            return key;
        }

        private static Entry Wine(string code, decimal maxQuantity)
        {
            var entry = new Entry { ID = code, Name = code, IsActive = true, StartDate = DateTime.Now.AddDays(-1), EndDate = DateTime.Now.AddDays(1) };
            entry.ItemAttributes = new ItemAttributes { MinQuantity = 1, MaxQuantity = maxQuantity };
            return entry;
        }

        [Fact]
        public void AddsEntriesToTheCartUpToTheirMaximumQuantity()
        {
            using (var host = new CommerceDatabaseHost())
            {
                var marketId = new MarketId("W" + Guid.NewGuid().ToString("N").Substring(0, 6));
                var created = new MarketImpl(marketId) { MarketName = "Shop", MarketDescription = "Shop", DefaultCurrency = new Currency("USD"), DefaultLanguage = new CultureInfo("en"), IsEnabled = true };
                created.CurrenciesCollection.Add(new Currency("USD"));
                host.Get<IMarketService>().CreateMarket(created);
                IMarket market = host.Get<IMarketService>().GetMarket(marketId);
                CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                try
                {
                StartRequest();
                var customerId = Guid.NewGuid();
                var catalog = new[] { Wine("red", 6), Wine("white", 3) }.ToDictionary(e => e.ID);
                var cart = new CartHelper(Cart.DefaultName, customerId, market);
                var controller = new CartController(cart, new CartHelper(Cart.WishListName, customerId, market), new ProductHelper(new Currency("USD"), null, null),
                    new CatalogEntryResponseGroup(), (code, responseGroup) => catalog.ContainsKey(code) ? catalog[code] : null);
                var service = new CartService(controller, this);
                HttpContext.Current.Request.Cookies.Add(new HttpCookie("AntiForgery", AntiForgeryHelper.Instance.GenerateTokenKey()));

                var added = service.AddToCart("red", 2);
                Assert.True(added.IsSuccess);
                Assert.False(string.IsNullOrEmpty(added.TokenKey));
                // The token is used up: the next call needs the new one in its cookie.
                HttpContext.Current.Request.Cookies.Set(new HttpCookie("AntiForgery", added.TokenKey));
                Assert.True(service.AddToCart("white", 1).IsSuccess);
                HttpContext.Current.Request.Cookies.Set(new HttpCookie("AntiForgery", AntiForgeryHelper.Instance.CurrentTokenKey));
                controller.AddToCart("red", 3);
                // Above the maximum left (6 - 5) the entry is left as it is; an unknown code is ignored.
                controller.AddToCart("red", 2);
                controller.AddToCart("rose", 1);

                var saved = new CartHelper(Cart.DefaultName, customerId, market);
                Assert.Equal(new[] { "red:5", "white:1" }, saved.LineItems.Select(l => l.Code + ":" + l.Quantity.ToString("0", CultureInfo.InvariantCulture)).OrderBy(l => l));

                Assert.False(service.AddToCart("", 1).IsSuccess);
                Assert.Equal("/Welvoria/Service/NoProductQuantity", service.AddToCart("red", 0).Message);
                Assert.Throws<ArgumentNullException>(() => controller.AddToCart(null, 1));
                saved.Delete();
                saved.Cart.AcceptChanges();
                }
                finally
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }
    }
}
