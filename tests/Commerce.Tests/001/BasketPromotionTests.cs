using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable;
using Mediachase.Commerce.Marketing;
using Mediachase.Commerce.Security;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The basket's promotion-code unit: a code typed for a basket is kept for the marketing workflow (its context and
    /// the visitor's coupon cookie) and warned about when no discount of the basket carries it; an empty box or the
    /// box's own hint removes the coupon.
    /// </summary>
    [Collection("ServiceLocator")]
    public class BasketPromotionTests
    {
        private readonly string _suffix = Guid.NewGuid().ToString("N").Substring(0, 6);

        internal sealed class Promotion : BasketPromotion
        {
            public Promotion()
            {
                PromotionCode = new TextBox();
                ApplyPromotionButton = new LinkButton();
                PromotionMessage = new Literal();
                OnInit(EventArgs.Empty);
            }

            /// <summary>Applies the code typed; gives the warning shown, or null.</summary>
            public string Apply(string code)
            {
                PromotionCode.Text = code ?? PromotionCode.Text;
                ApplyPromotionCode();
                Assert.Equal(PromotionMessage.Visible, PromotionCode.CssClass.Contains("enoInputNotCorrect"));
                return PromotionMessage.Visible ? PromotionMessage.Text : null;
            }
        }

        [Fact]
        public void ACodeForTheBasketIsKeptForTheMarketingWorkflowAndOneThatNoDiscountCarriesIsWarnedAbout()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            using (var visitor = new StorefrontVisitor(host, "ann" + _suffix))
            {
                string cookie = SecurityContext.Current.GetCurrentUserComplexKey(MarketingContext.ContextConstants.Coupons);
                // The box starts with its hint, which is no code; nor is any code for an empty basket.
                Assert.Null(new Promotion().Apply(null));
                Assert.Null(new Promotion().Apply("WINE10"));
                Assert.True(HttpContext.Current.Response.Cookies[cookie].Expires < DateTime.Now);

                visitor.Basket(_suffix);
                Assert.Equal("The promotion code is not valid.", new Promotion().Apply("WINE10"));
                Assert.Equal(new[] { "WINE10" }, (IEnumerable<string>)MarketingContext.Current.MarketingProfileContext[MarketingContext.ContextConstants.Coupons]);
                Assert.Equal("WINE10", HttpContext.Current.Response.Cookies[cookie].Value);

                Assert.Null(new Promotion().Apply("  "));
                Assert.True(HttpContext.Current.Response.Cookies[cookie].Expires < DateTime.Now);
            }
        }
    }
}
