/*
 * Serves the comments of a catalog node in the current market, capped at three. It reports or
 * deletes a comment under the anti-forgery check and returns the refreshed list with the token
 * key.
 */
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Services;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class RegionCommentService : ServiceBase, IRegionCommentService
    {
        /// <summary>
        /// Number of comments returned for each list request.
        /// </summary>
        private const int DefaultCommentCountLimit = 3;

        public ProductReviewResult GetCommentList(int catalogNodeId)
        {
            // The market id is cast to string for the controller.
            var marketId = (string)new MarketStorage().GetCurrentMarket().MarketId;
            return new RegionCommentController().GetComments(catalogNodeId, marketId, DefaultCommentCountLimit);
        }

        public ProductReviewResult ReportComment(CommentEntityType entityType, int catalogNodeId, int commentId, string reportDescription)
        {
            // Stays a failure that carries only the token key if the guarded delegate does not
            // run.
            var result = new ProductReviewResult { IsSuccess = false };
            var tokenKey = ExecuteWithAntiForgery(delegate()
            {
                new ProductComment().ReportComment(entityType, commentId, reportDescription);
                // Reloads the list after reporting, so the caller gets the node's current
                // comments.
                result = GetCommentList(catalogNodeId);
            });
            result.TokenKey = tokenKey;
            return result;
        }

        public ProductReviewResult DeleteComment(CommentEntityType entityType, int catalogNodeId, int commentId)
        {
            var result = new ProductReviewResult { IsSuccess = false };
            var tokenKey = ExecuteWithAntiForgery(delegate()
            {
                new ProductComment().DeleteComment(entityType, commentId);
                // Same reload after deletion.
                result = GetCommentList(catalogNodeId);
            });
            result.TokenKey = tokenKey;
            return result;
        }
    }
}
