/*
 * Delivery options area whose only server work is registering the client script that drives it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Orders;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Extensions;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress
{
    public class DeliveryOptions : CheckoutControlBase
    {
        protected HtmlGenericControl DeliveryOptionContainer;
        
        /// <summary>
        /// Runs on every load, including postbacks.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Page.RegisterClientScriptFile("jquery.deliveryOptions.js", UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.deliveryOptions.js"));
        }
    }
}
