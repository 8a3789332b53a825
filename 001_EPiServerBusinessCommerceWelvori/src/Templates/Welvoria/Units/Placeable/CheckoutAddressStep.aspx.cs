/*
 * Checkout address step that hosts the delivery and billing address sub-controls. On each load it
 * clears the session's shipping package and registers the address, controller and scroll scripts.
 * Before rendering it shows the editable billing form only to anonymous users.
 */
using System;
using System.Web;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using System.Web.UI.HtmlControls;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    public class CheckoutAddressStep : CheckoutControlBase
    {
        protected HtmlGenericControl DeliveryAddressArea;
        protected CheckoutAddress.PrimaryAddress PrimaryAddress;
        protected CheckoutAddress.DeliveryAddress DeliveryAddress;
        protected CheckoutAddress.AddAddress AddAddressCommand;
        protected CheckoutAddress.OtherAddresses OtherAddressList;
        protected CheckoutAddress.DeliveryOptions DeliveryOptions;
        protected HtmlGenericControl BillingAddressContainer;
        protected CheckoutAddress.PrimaryAddress PrimaryBillingAddress;
        protected CheckoutAddress.AddressForm EditBillingAddress;
        protected CheckoutAddress.AddAddress AddBillingAddressCommand;
        protected CheckoutAddress.OtherAddresses OtherBillingAddressList;

        protected void Page_Load(object sender, EventArgs e)
        {
            // clear shipping option session whenever this control is loaded.
            HttpContext.Current.Session["ShippingPackage"] = null;
            Page.RegisterClientScriptFile("jquery.addressForm.js", UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.addressForm.js"));
            Page.RegisterClientScriptFile("jquery.addressController.js", UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.addressController.js"));
            Page.RegisterClientScriptFile("jquery.scrollTo.js", UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.scrollTo.js"));
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Set after base.OnPreRender; signed-in users do not get the billing edit form.
            this.EditBillingAddress.Visible = !this.IsAuthenticated;
        }
    }
}
