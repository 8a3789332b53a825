/*
 * A review model that extends Comment with a product page link and a pending flag, and that can be
 * built by copying an existing comment's fields.
 */
using EPiServer.Business.Commerce.Services;
using EPiServer.Common;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class ProductReview : Comment
    {
        private bool _isPending;
        public ProductReview() { }

        public ProductReview(Comment comment)
        {
            // A null comment leaves every field at its default.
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
            }
        }
        /// <summary>
        /// Not copied from the comment, so callers set it separately.
        /// </summary>
        public string ProductPageLink { get; set; }

        public bool IsPending
        {
            // Reads as true only when Status is Pending, and is worked out again on every read.
            get
            {
                _isPending = Status == EntityStatus.Pending;
                return _isPending;
            }
            set
            {
                _isPending = value;
            }
        }
    }
}
