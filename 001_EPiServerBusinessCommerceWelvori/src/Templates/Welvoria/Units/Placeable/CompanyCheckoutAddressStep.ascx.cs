/*
 * Hosts the company checkout's address step: primary, added and other addresses for delivery and
 * for billing, plus single and multiple delivery options. Its own code registers five jQuery
 * scripts under fixed keys and, before rendering, redirects to the shopping basket when the cart
 * is empty.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress;
using EPiServer.Business.Commerce.Extensions;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    [FriendlyName("Company Checkout Address Step control")]
    public class CompanyCheckoutAddressStep : CheckoutControlBase
    {
        protected HtmlGenericControl DeliveryAddressArea;
        protected PrimaryAddress PrimaryAddress;
        protected AddAddress AddAddressCommand;
        protected OtherAddresses OtherAddressList;
        protected DeliveryOptions DeliveryOptions;
        protected HtmlGenericControl MultipleDeliveryOptionsContainer;
        protected MultipleDeliveryOptions MultipleDeliveryOptions;
        protected HtmlGenericControl BillingAddressContainer;
        protected PrimaryAddress PrimaryBillingAddress;
        protected AddAddress AddBillingAddressCommand;
        protected OtherAddresses OtherBillingAddressList;

        /// <summary>
        /// The scripts are registered on every request, postbacks included. ResolveUrlBySettings
        /// turns each ~ path into a site URL.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            this.Page.RegisterClientScriptFile("jquery.addressForm.js",
                EPiServer.UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.addressForm.js"));
            this.Page.RegisterClientScriptFile("jquery.addressController.js",
                EPiServer.UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.addressController.js"));
            this.Page.RegisterClientScriptFile("jquery.scrollTo.js",
                EPiServer.UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.scrollTo.js"));
            this.Page.RegisterClientScriptFile("jquery.dynamicForm.js",
                EPiServer.UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.dynamicForm.js"));
            this.Page.RegisterClientScriptFile("jquery.multipleDeliveryOptions.js",
                EPiServer.UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.multipleDeliveryOptions.js"));
        }

        /// <summary>
        /// The check is in OnPreRender, after postback events have run, so a cart emptied during
        /// this request also leads back to the basket.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            if (this.CartHelper.IsEmpty)
            {
                this.Response.Redirect(this.GetPageLinkValueFromStartPage("ShoppingBasketPage"));
            }
        }
    }
}
