using System;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Pages;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>The basket page's header count and its commands, for the member's basket as it stands when rendered.</summary>
    [Collection("ServiceLocator")]
    public class ShoppingBasketPageTests
    {
        private readonly string _suffix = Guid.NewGuid().ToString("N").Substring(0, 6);

        private sealed class Basket : ShoppingBasket
        {
            public Basket()
            {
                HeaderPanel = new ShoppingBasketHeader();
                UpdateBasket = new LinkButton();
                GotoCheckout = new LinkButton();
            }

            /// <summary>The item count in the header, and whether the update and checkout commands show.</summary>
            public string Rendered()
            {
                OnPreRender(EventArgs.Empty);
                Assert.Equal(UpdateBasket.Visible, GotoCheckout.Visible);
                return HeaderPanel.TotalItem + (GotoCheckout.Visible ? " with commands" : "");
            }
        }

        [Fact]
        public void TheHeaderCountsTheBottlesInTheBasketAndAnEmptyBasketHasNoCommands()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            using (var visitor = new StorefrontVisitor(host, "ann" + _suffix))
            {
                Assert.Equal("0", new Basket().Rendered());
                visitor.Basket(_suffix);
                Assert.Equal("3 with commands", new Basket().Rendered());
            }
        }
    }
}
