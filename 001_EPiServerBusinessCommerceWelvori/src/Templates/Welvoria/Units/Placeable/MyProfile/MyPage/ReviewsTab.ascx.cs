/*
 * Gives its markup the resolved address of the recent reviews service and registers the profile
 * reviews script with the page on every load.
 */
using System;
using EPiServer.UI.Edit;
using Mediachase.Commerce.Customers;
using System.Web.UI;
using EPiServer.Business.Commerce.Extensions;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.MyPage
{
    public class ReviewsTab : ControlBase
    {
        protected string MyProfileReviewsServicePath
        {
            get
            {
                return EPiServer.UriSupport.ResolveUrlBySettings("~/Services/RecentReviewsService.svc/");
            }
        }
      
        protected void Page_Load(object sender, EventArgs e)
        {
            // The script is registered under a fixed key on every load, postbacks included.
            Page.RegisterClientScriptFile("jquery.myprofilereviews.js", EPiServer.UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.myprofilereviews.js"));
        }
    }
}
