using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Welvoria.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    /// <summary>
    /// The start page's list of the most recent reviews, with their products; the page sets
    /// <see cref="DataSource"/>.
    /// </summary>
    public class RecentReviews : ControlBase
    {
        protected Repeater RecentReviewItems;

        public IList<ProductRecentReview> DataSource { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            Visible = DataSource != null && DataSource.Count > 0;
            RecentReviewItems.DataSource = DataSource;
            RecentReviewItems.DataBind();
            base.OnPreRender(e);
        }
    }
}
