/*
 * A comment extended with a product page link, a region page link and a region name. The copying
 * constructor takes each listed Comment field across and then sets the three extra values. With a
 * null comment everything, the extras included, stays at its default. IsPending is worked out from
 * Status each time it is read.
 */
using EPiServer.Business.Commerce.Services;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class Review : Comment
    {
        private bool _isPending;

        public Review()
        {
        }

        public Review(Comment comment, string productPageLink, string regionPageLink, string regionName)
        {
            if (comment != null)
            {
                AuthorId = comment.AuthorId;
                AuthorName = comment.AuthorName;
                Body = comment.Body;
                Header = comment.Header;
                HtmlBody = comment.HtmlBody;
                Id = comment.Id;
                IsReported = comment.IsReported;
                PageName = comment.PageName;
                Postdate = comment.Postdate;
                PostdateString = comment.PostdateString;
                PresentationImage = comment.PresentationImage;
                Status = comment.Status;
                ProductPageLink = productPageLink;
                RegionPageLink = regionPageLink;
                RegionName = regionName;
            }
        }

        public string ProductPageLink { get; set; }
        public string RegionPageLink { get; set; }
        public string RegionName { get; set; }
        public bool IsPending
        {
            get
            {
                // A value set through the setter is overwritten here. For example, a Pending
                // status reads true even after IsPending was set to false.
                _isPending = Status == Common.EntityStatus.Pending;
                return _isPending;
            }
            set { _isPending = value; }
        }
    }
}
