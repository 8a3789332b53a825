/*
 * Buy box for a single product that also offers compare and add-to-wishlist actions. It exposes
 * the compare service URL and the compare page link to the markup, registers the client scripts
 * for those actions, and then binds data.
 */
using System;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Website;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Web.Routing;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    public class BuyModule : BuyModuleControlBase
    {
        private const string ProductComparePage = "ProductComparePage";

        private string _productComparePageLink = string.Empty;

        /// <summary>
        /// Resolved through the site's URL settings on every read, with no caching.
        /// </summary>
        protected string CompareServicePath
        {
            get
            {
                return UriSupport.ResolveUrlBySettings("~/Services/CompareProductService.svc/");
            }
        }

        /// <summary>
        /// Looked up from the start page property once and cached; an empty result is looked up
        /// again on the next read.
        /// </summary>
        protected string ProductComparePageLink
        {
            get
            {
                if (string.IsNullOrEmpty(_productComparePageLink))
                {
                    _productComparePageLink = GetPageLinkValueFromStartPage(ProductComparePage);
                }
                return _productComparePageLink;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Page.RegisterClientScriptFile("jquery.compare.js", UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.compare.js"));
            Page.RegisterClientScriptFile("jquery.addtowishlist.js", UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.addtowishlist.js"));
            // Runs last, so binding expressions see the registered scripts and base load state.
            DataBind();
        }
    }
}
