/*
 * Delivery address panel for anonymous checkout. It registers its client script and hides itself
 * for signed-in users.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using Mediachase.Commerce.Customers;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress
{
    public class DeliveryAddress : CheckoutControlBase
    {
        protected HtmlGenericControl DeliveryAddressContainer;
        protected AddressForm DeliveryAddressForm;

        protected void Page_Load(object sender, EventArgs e)
        {
            Page.RegisterClientScriptFile("jquery.deliveryAddress.js", UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.deliveryAddress.js"));
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Set after base.OnInit, the opposite of AddAddress, which shows only for signed-in
            // users.
            Visible = !IsAuthenticated;
        }

    }
}
