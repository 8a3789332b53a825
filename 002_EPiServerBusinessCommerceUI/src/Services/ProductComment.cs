using System;
using System.Globalization;
using System.Linq;
using EPiServer.Business.Commerce.DynamicEntities;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Common.Comments;
using EPiServer.Common.Reporting;
using EPiServer.Common.Security;
using EPiServer.Common.Settings;

namespace EPiServer.Business.Commerce.Services
{
    /// <summary>
    /// Reads, reports and deletes the community comments written on a product: the product entity of
    /// a page and a catalog entry.
    /// </summary>
    public class ProductComment
    {
        /// <summary>
        /// The comments, approved and pending, on the product entity of the page and the catalog
        /// entry (its ID as text); a catalog entry ID that is no number gives a failed result.
        /// </summary>
        public ProductCommentResult GetCommentList(CommentEntityType entityType, string entryId, Guid pageId)
        {
            int catalogEntryId;
            if (!int.TryParse(entryId, NumberStyles.Integer, CultureInfo.CurrentCulture, out catalogEntryId))
            {
                return new ProductCommentResult { IsSuccess = false, Items = Enumerable.Empty<Comment>() };
            }

            ProductEntity entity = ProductEntityHandler.Instance.GetEntity(pageId, catalogEntryId);
            var comments = CommentHandler.Instance.GetQueryResult(new CommentQuery())
                .Where(c => c.CommentedEntity != null && c.CommentedEntity.GetEntity() == entity)
                .Select(c => c.ToSerializable())
                .ToList();
            return new ProductCommentResult { IsSuccess = true, Items = comments };
        }

        /// <summary>
        /// Files a report on the comment as the current user; an unknown comment is left alone.
        /// </summary>
        public void ReportComment(CommentEntityType entityType, int commentId, string reportDescription)
        {
            IComment comment = CommentHandler.Instance.GetComment(commentId);
            if (comment == null)
            {
                return;
            }

            IUser user = DefaultSecurity.CurrentUser;
            ReportHandler.Instance.AddReport(new Report(comment, user == null ? null : new UserAuthor(user), reportDescription));
        }

        /// <summary>
        /// Removes the comment when the current user may remove it; an unknown comment is left alone.
        /// </summary>
        public void DeleteComment(CommentEntityType entityType, int commentId)
        {
            IComment comment = CommentHandler.Instance.GetComment(commentId);
            IUser user = DefaultSecurity.CurrentUser;
            if (comment != null && user != null && user.HasRemoveAccessRights(comment))
            {
                CommentHandler.Instance.RemoveComment(comment);
            }
        }
    }
}
