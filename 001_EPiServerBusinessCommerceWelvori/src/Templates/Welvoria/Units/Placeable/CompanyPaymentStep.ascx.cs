/*
 * Registers the payment step's client script on every load. The two labels are declared for the
 * markup but are never set in this class.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Extensions;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    [FriendlyName("Payment step control for Company ")]
    public class CompanyPaymentStep : CheckoutControlBase
    {
        protected Label OrderDiscountString;
        protected Label TotalCostString;

        protected void Page_Load(object sender, EventArgs e)
        {
            Page.RegisterClientScriptFile("jquery.paymentstep.js",
                EPiServer.UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.paymentstep.js"));
        }
    }
}
