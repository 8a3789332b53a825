/*
 * Guards the first checkout step: just before rendering, it sends an empty cart back to the
 * shopping basket page and a company account to the company checkout page.
 */
using System;
using System.Web.UI;
using EPiServer.Business.Commerce.Welvoria.Helpers;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    [FriendlyName("Checkout Welcome Step control")]
    public class CheckoutWelcomeStep : CheckoutControlBase
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            if (this.CartHelper.IsEmpty)
            {
                this.Response.Redirect(this.GetPageLinkValueFromStartPage("ShoppingBasketPage"));
            }

            // Response.Redirect with one argument ends the response, so an empty cart never
            // reaches this check.
            if (ProfileHelper.IsCompanyAccount)
            {
                this.Response.Redirect(this.GetPageLinkValueFromStartPage("CompanyCheckoutPage"));
            }
        }
    }
}
