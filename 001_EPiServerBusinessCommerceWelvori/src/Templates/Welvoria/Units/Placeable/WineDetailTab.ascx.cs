/*
 * Sets up the product detail tabs for one catalog entry. On load it passes the entry's id and
 * code, the reviews service URL and the expert review image URL to the recent reviews control,
 * then data-binds and registers the review scripts. After that it reads the "you may also like"
 * item limit from the start page. The hosting page must assign Entry before Load, since every step
 * here reads it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Extensions;
using Mediachase.Commerce.Catalog.Objects;
using EPiServer.Business.Commerce.Services;
using EPiServer.Core;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Welvoria.Controllers;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    public class WineDetailTab : ControlBase
    {
        const string MAXNUM_ITEMS_PROPERTY = "YouMayAlsoLike_MaxItems";

        protected Literal ReviewsTab;
        protected Literal FeaturesInTab;
        protected Literal AlsoLikeTab;
        protected RecentReviewsTab RecentReviewsTabControl;

        public int MaxNumItemsToShow { get; set; }
        public Entry Entry { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            // A null Entry makes these reads throw, so it has to be set beforehand.
            RecentReviewsTabControl.CatalogEntryId = Entry.CatalogEntryId;
            RecentReviewsTabControl.CatalogEntryCode = Entry.ID;
            RecentReviewsTabControl.RecentReviewsServicePath = this.RecentReviewsServicePath;
            RecentReviewsTabControl.ExpertReviewImagePath = this.ExpertReviewImagePath;
			
			// Runs after the reviews control is configured, so binding expressions in this control
			// and its children see those values.
			DataBind();

            Page.RegisterClientScriptFile("jquery.RecentReviews.js", UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.RecentReviews.js"));
            Page.RegisterClientScriptFile("jquery.reviewdialog.js", UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.reviewdialog.js"));
            MaxNumItemsToShow = GetIntPropertyValue(MAXNUM_ITEMS_PROPERTY);
        }
		
		protected string RecentReviewsServicePath
        {
            get
            {
                return UriSupport.ResolveUrlBySettings("~/Services/RecentReviewsService.svc/");
            }
        }

		public CommentEntityType EntityType
		{
			get;
			set;
		}

		protected string ExpertReviewImagePath
		{
			get
			{
                return UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Images/Products/expertReviewImg.png");
			}
		}

        /// <summary>
        /// Returns the start page's int property, or -1 when the property is missing, empty or not
        /// an int; for example, an unset YouMayAlsoLike_MaxItems gives -1.
        /// </summary>
        private int GetIntPropertyValue(string propertyName)
        {
            PropertyData pd = StartPageData.Property[propertyName];
            if (pd != null && !pd.IsNull && pd.PropertyValueType == typeof(int))
            {
                return (int)pd.Value;
            }

            return -1;
        }

        protected bool IsYouMayAlsoLikeTabVisible
        {
            get
            {
                // The visibility rule for the "you may also like" tab comes from
                // YouMayAlsoLikeController for the current entry.
                return YouMayAlsoLikeController.IsTabVisible(Entry);
            }
        }

        protected bool IsBundleOrPackage
        {
            get
            {
                return Entry.IsBundleOrPackage();
            }
        }
    }
}
