using System.Globalization;
using System.Web;
using Comment = EPiServer.Business.Commerce.Services.Comment;
using EPiServer.Common.Comments;
using EPiServer.Common.Reporting;

namespace EPiServer.Business.Commerce.Extensions
{
    /// <summary>
    /// Turns community comments into the storefront's <see cref="Comment"/>.
    /// </summary>
    public static class CommentExtensions
    {
        /// <summary>
        /// The comment's author, text, date and status, in a form that can be sent to the browser.
        /// </summary>
        public static Comment ToSerializable(this IComment comment)
        {
            if (comment == null)
            {
                return null;
            }
            string body = comment.Body ?? string.Empty;
            return new Comment
            {
                Id = comment.ID,
                AuthorId = comment.Author != null ? comment.Author.EntityID : 0,
                AuthorName = comment.Author != null ? comment.Author.Name : string.Empty,
                Header = comment.Header,
                Body = body,
                HtmlBody = HttpUtility.HtmlEncode(body).Replace("\r\n", "<br />").Replace("\n", "<br />"),
                IsReported = ReportHandler.Instance.IsReported(comment),
                Postdate = comment.Created,
                PostdateString = comment.Created.ToString("g", CultureInfo.CurrentCulture),
                Status = comment.Status
            };
        }
    }
}
