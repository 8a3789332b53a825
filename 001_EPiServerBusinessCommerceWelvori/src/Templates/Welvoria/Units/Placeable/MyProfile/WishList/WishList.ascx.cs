/*
 * Gives its markup the resolved wish-list service address and registers the wish-list and
 * add-to-cart scripts with the page on every load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EPiServer.Web.PropertyControls;
using EPiServer.SpecializedProperties;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce;
using Mediachase.Commerce.Security;
using EPiServer.Logging;
using EPiServer.Business.Commerce.Extensions;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.WishList
{
    public class WishList : ControlBase
    {
        protected static string WishListService
        {
            get
            {
                return EPiServer.UriSupport.ResolveUrlBySettings("~/Services/WishListService.svc/");
            }
        }

        /// <summary>
        /// Both scripts are registered on every load, postbacks included, each under a fixed key.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Page.RegisterClientScriptFile("jquery.wishlist.js", EPiServer.UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.wishlist.js"));
            Page.RegisterClientScriptFile("jquery.addToCartUtil.js", EPiServer.UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.addToCartUtil.js"));
        }
    }
}
