/*
 * Shows the basket totals box: subtotal, order discount, company discount and order total, plus
 * helper strings for the markup such as the awarded discount, loyalty points, a login prompt and
 * the checkout link. All amounts come from ShoppingBasketControlBase, and this class only formats
 * them. OnPreRender hides the box when the basket has no line items, and then fills the four
 * literals through BindData either way.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Website;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    public class BasketSummary : ShoppingBasketControlBase
    {
        private const string OpenAnchor = "<a href='{0}' title='{1}'>";
        private const string SpanTag = "<span>{0}</span>";
        private const string CloseAnchor = "</a>";
        private const string ElementOrder = "{0}{1}{2}";
        private string _gotoCheckoutPageLink = string.Empty;

        protected Literal LiteralSubTotal;
        protected Literal LiteralOrderDiscount;
        protected Literal LiteralCompanyDiscount;
        protected Literal LiteralTotalOrder;

        /// <summary>
        /// Resolved once per control instance and cached. Company accounts get the
        /// CompanyCheckoutPage link and others get CheckoutPage. An empty result is not cached, so
        /// the lookup repeats on each read.
        /// </summary>
        public string GotoCheckoutPageLink
        {
            get
            {
                if (string.IsNullOrEmpty(_gotoCheckoutPageLink))
                {
                    if(ProfileHelper.IsCompanyAccount)
                    {
                        _gotoCheckoutPageLink = GetPageLinkValueFromStartPage("CompanyCheckoutPage");
                    }
                    else
                    {
                        _gotoCheckoutPageLink = GetPageLinkValueFromStartPage("CheckoutPage");
                    }
                }

                return _gotoCheckoutPageLink;
            }
        }

        /// <summary>
        /// The points figure is always the literal 0, wrapped in a span and placed into the first
        /// slot of the translated template.
        /// </summary>
        protected string LoyaltyPoints
        {
            get
            {
                return string.Format(Translate("/Welvoria/ShoppingBasket/Labels/LoyaltyPoints"),
                    string.Format(SpanTag, "0"));
            }
        }

        /// <summary>
        /// Sum of the company and order discounts worked out by the base class; for example, 5 and
        /// 10 give 15.
        /// </summary>
        protected string DiscountAwardedAmount
        {
            get
            {
                return (CompanyDiscount + OrderDiscount).ToString();
            }
        }

        protected string DiscountAwarded
        {
            get
            {
                return string.Format(Translate("/Welvoria/ShoppingBasket/Labels/DiscountAwarded"),
                    string.Format(SpanTag, DiscountAwardedAmount));
            }
        }

        /// <summary>
        /// Empty for signed-in users. For anonymous users the translated template receives the
        /// opening anchor as {0} and the closing tag as {1}, so the text between those slots
        /// becomes the login link.
        /// </summary>
        protected string LoginRequest
        {
            get
            {
                var loginRequest = string.Empty;
                if (!HttpContext.Current.User.Identity.IsAuthenticated)
                {
                    loginRequest = string.Format(CultureInfo.CurrentCulture,
                        Translate("/Welvoria/ShoppingBasket/Labels/LoginRequest"), LoginLink,
                        CloseAnchor);
                }

                return loginRequest;
            }
        }

        protected string LoginLink
        {
            get
            {
                return string.Format(OpenAnchor, LoginPath, Translate("/Welvoria/ShoppingBasket/Labels/LoginRequestTitle"));
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            //Add condition to display component.
            Visible = CartHelper.LineItems.Count() > 0;

            BindData();

            base.OnPreRender(e);
        }

        /// <summary>
        /// Binds the data.
        /// </summary>
        /// <remarks>Bind data to components.</remarks>
        private void BindData()
        {
            LiteralSubTotal.Text = SubTotalPrice.ToString();
            LiteralOrderDiscount.Text = OrderDiscount.ToString();
            LiteralCompanyDiscount.Text = CompanyDiscount.ToString();
            LiteralTotalOrder.Text = TotalOrder.ToString();
        }
    }
}
