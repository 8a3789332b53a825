/*
 * Sends any visitor whose profile is not a company account to the regular checkout page on load,
 * so only company accounts stay on this step.
 */
using System;
using EPiServer.Business.Commerce.Welvoria.Helpers;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    [FriendlyName("Checkout Welcome Step company control")]
    public class CompanyCheckoutWelcomeStep : CheckoutControlBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!ProfileHelper.IsCompanyAccount)
            {
                this.Response.Redirect(this.GetPageLinkValueFromStartPage("CheckoutPage"));
            }
        }
    }
}
