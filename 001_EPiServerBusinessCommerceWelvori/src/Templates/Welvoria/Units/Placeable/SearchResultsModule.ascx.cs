/*
 * Backs a placeable search results control. It exposes resolved URLs for the product search, cart
 * and compare services, plus a link to the product compare page, to the control's markup. On load
 * it registers the jQuery scripts for listing, paging, adding to cart, comparing and wishlists.
 * The service URL properties resolve again on every read, while the compare page link is read from
 * the start page once and then kept in a field.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Core;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Website.Helpers;
using EPiServer;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    public class SearchResultsModule : ControlBase
    {
		/// <summary>
		/// Name of the start page property whose value gives the product compare page link.
		/// </summary>
		private const string ProductComparePage = "ProductComparePage";
		private string _productComparePageLink = string.Empty;

        public string CatalogNodeCode { get; set; }
        public int ItemPerPage { get; set; }
        
        protected string ServicePath
        {
			get
			{				
				return UriSupport.ResolveUrlBySettings("~/Services/SearchProductService.svc/");				
			}
        }

        protected string CartServicePath
        {
            get
            {
                return UriSupport.ResolveUrlBySettings("~/Services/CartService.svc/");
            }
        }

        protected string CompareServicePath
        {
            get
            {
                return UriSupport.ResolveUrlBySettings("~/Services/CompareProductService.svc/");
            }
        }

		protected string ProductComparePageLink
		{
			get
			{
				// An empty lookup result is not kept, so the start page is queried again on the
				// next read until a non-empty link comes back.
				if (string.IsNullOrEmpty(_productComparePageLink))
					_productComparePageLink = GetPageLinkValueFromStartPage(ProductComparePage);

				return _productComparePageLink;
			}
		}

        protected override void OnLoad(EventArgs e)
        {
            // Scripts are registered during OnLoad, so their references are in place before the
            // page renders.
            Page.RegisterClientScriptFile("jquery.productlist.js", UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.productlist.js"));
            Page.RegisterClientScriptFile("jquery.addToCartUtil.js", UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.addToCartUtil.js"));
            Page.RegisterClientScriptFile("jquery.pager.js", UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.pager.js"));
            Page.RegisterClientScriptFile("jquery.compare.js", UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.compare.js"));
			Page.RegisterClientScriptFile("jquery.addtowishlist.js", UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.addtowishlist.js"));

        }
    }
}
