/*
 * Gives the company's latest-reviews markup the recent reviews service URL and registers the
 * matching jQuery script on every page load.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Extensions;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CompanyProfile
{
    [FriendlyName("The company latest reviews")]
    public class LatestReviews : ControlBase
    {
        protected string CompanyProfileReviewsServicePath
        {
            get
            {
                // The URL resolves through ResolveUrlBySettings and ends with a slash, so
                // operation names can be appended directly.
                return EPiServer.UriSupport.ResolveUrlBySettings("~/Services/RecentReviewsService.svc/");
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            this.Page.RegisterClientScriptFile("jquery.companylatestreviews.js",
                EPiServer.UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.companylatestreviews.js"));
        }
    }
}
