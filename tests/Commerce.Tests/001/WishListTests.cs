using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Web;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Services;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Website.Helpers;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// A signed-in member's wish list in the visitor's market: wines added through the cart service (a basket line
    /// moved with its quantity), and removed through the wish-list service.
    /// </summary>
    [Collection("ServiceLocator")]
    public class WishListTests : ILanguageManager
    {
        private readonly string _suffix = Guid.NewGuid().ToString("N").Substring(0, 6);

        public string Translate(string key)
        {
            return key;
        }

        private static string[] Lines(CartHelper cart)
        {
            return cart.LineItems.Select(l => l.Code.Substring(0, l.Code.Length - 6) + ":" + l.Quantity.ToString("0", CultureInfo.InvariantCulture)).OrderBy(l => l).ToArray();
        }

        [Fact]
        public void AMemberMovesABasketWineAndAddsAnotherToTheWishListThenRemovesThem()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            using (var visitor = new StorefrontVisitor(host, "ann" + _suffix))
            {
                var basket = visitor.Basket(_suffix);
                var catalog = new[] { "red", "white", "rose" }.Select(w => new Entry { ID = w + _suffix, Name = w, IsActive = true }).ToDictionary(e => e.ID);
                var controller = new CartController(basket, new CartHelper(CartHelper.WishListName, visitor.UserId, visitor.Market), new ProductHelper(new Currency("USD"), null, null),
                    new CatalogEntryResponseGroup(), (code, responseGroup) => catalog.ContainsKey(code) ? catalog[code] : null);
                var service = new CartService(controller, this);
                HttpContext.Current.Request.Cookies.Add(new HttpCookie("AntiForgery", AntiForgeryHelper.Instance.GenerateTokenKey()));

                var moved = service.AddToWishList("red" + _suffix, 1);
                Assert.True(moved.IsSuccess);
                HttpContext.Current.Request.Cookies.Set(new HttpCookie("AntiForgery", moved.TokenKey));
                Assert.True(service.AddToWishList("rose" + _suffix, 3).IsSuccess);
                Assert.Equal("/Welvoria/Service/NoProductCode", service.AddToWishList("", 1).Message);
                Assert.Equal("/Welvoria/Service/NoProductQuantity", service.AddToWishList("white" + _suffix, 0).Message);

                var wishList = new CartHelper(CartHelper.WishListName, visitor.UserId, visitor.Market);
                Assert.Equal(new[] { "red:2", "rose:3" }, Lines(wishList));
                Assert.Equal(new[] { "white:1" }, Lines(new CartHelper(Mediachase.Commerce.Orders.Cart.DefaultName, visitor.UserId, visitor.Market)));

                // The list shows each wine from the catalog, whose licence check refuses; removing a line saves the
                // list before the rest is shown, and removing the last leaves an empty list.
                var ids = wishList.LineItems.Select(l => l.LineItemId).ToArray();
                Assert.Throws<LicenseException>(() => new WishListService().GetWishListProducts("en"));
                Assert.Throws<LicenseException>(() => new WishListService().RemoveProduct(ids[0], "en"));
                var emptied = new WishListService().RemoveProduct(lineItemId: ids[1], languageCode: "en");
                Assert.True(emptied.IsSuccess);
                Assert.Empty(emptied.Items);
                Assert.Empty(new CartHelper(CartHelper.WishListName, visitor.UserId, visitor.Market).LineItems);
            }
        }
    }
}
