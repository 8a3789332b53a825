using System;
using System.Linq;
using System.Web;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using Xunit;
using static Commerce.Tests.Part007.OrderCommandTests;
using static Commerce.Tests.Part007.OrderViewCommandsTests;
using static Commerce.Tests.Part007.BackOfficeSiteTests;

namespace Commerce.Tests.Part007
{
    /// <summary>The shopping cart view's line item list deletes its checked line items from its toolbar, in xsp4.</summary>
    [Collection("ServiceLocator")]
    public class CartLineItemDeleteTests
    {
        /// <summary>
        /// The line item list checks its rows (the line item's key on its check box) and its toolbar's delete, whose
        /// BeforeClientScript posts the checked keys, runs the cart validation, which stops at the catalog's licence check:
        /// the cart is not saved.
        /// </summary>
        [Fact]
        public void ACheckedCartLineItemsDeleteStopsAtTheLicenceCheckAndLeavesTheCart()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                var customerId = Guid.NewGuid();
                var cart = Cart(host, customerId);
                repository.Save(cart);
                int cartId = cart.OrderLink.OrderGroupId;
                int lineItemId = repository.Load<ICart>(cartId).GetAllLineItems().Single(l => l.Code == "shirt").LineItemId;
                HttpContext.Current = null;
                string view = "Apps/Shell/Pages/episerverdefault.aspx?_a=Order&_v=ShoppingCart-ObjectView&id=" + cartId + "&customerid=" + customerId;
                site.LogInAsAdministrator(view);
                string html = Get(site, view);

                // The toolbar's delete with the checked row's key (GridSelectedItems), as the grid's script posts it.
                Assert.Matches(@"cmdCartLineItemDelete[^}]*beforeClientScript[^}]*relatedGridCheckedItems", html);
                string key = lineItemId.ToString();
                Assert.Matches(@"<input[^>]*type=""checkbox""[^>]*primaryKeyId=""" + key + @"""", html);
                html = DeleteChecked(site, view, html, "DeleteLineItem", key);
                // The cart validation of the handler stops at the catalog's licence check, before the cart is saved.
                Assert.Contains("No valid licence was found", html);
                Assert.Contains("CartHandlers.DeleteLineItemHandler.DoCommand", html);
                Assert.Equal(2, repository.Load<ICart>(cartId).GetAllLineItems().Count());
            }
        }
    }
}
