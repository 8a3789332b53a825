/*
 * Exposes review operations as a service, and each call goes to a new RecentReviewsController.
 * Read operations pass straight through. Delete, report and post run inside ExecuteWithAntiForgery
 * and return the token key it yields on their result.
 */
using System;
using System.ServiceModel;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using System.ServiceModel.Activation;


namespace EPiServer.Business.Commerce.Welvoria.Services
{
    [AspNetCompatibilityRequirementsAttribute(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class RecentReviewsService : ServiceBase, IRecentReviewsService
    {
        public ReviewsResult GetMyProfileReviews(bool viewAllMode, string languageCode)
        {
            return new RecentReviewsController().GetMyProfileReviews(viewAllMode, languageCode);
        }

        public ReviewsResult GetCompanyLatestReviews(bool isViewAllMode, string languageCode)
        {
            return new RecentReviewsController().GetCompanyLatestReviews(isViewAllMode, languageCode);
        }

        public RecentReviewsResult GetRecentReviews(string productCode, bool viewAllMode)
        {
            return new RecentReviewsController().GetRecentReviews(productCode, viewAllMode);
        }

        public RecentReviewsResult DeleteReview(int reviewId)
        {
            // Starts as a failure, so if the delegate does not run the caller still gets IsSuccess
            // false, along with the token key.
            var result = new RecentReviewsResult { IsSuccess = false };
            var tokenKey = ExecuteWithAntiForgery(delegate()
            {
                // Replaces the failure result only when the controller call runs.
                result = new RecentReviewsController().DeleteReview(reviewId);
            });
            // Set after the guarded call, so whichever result comes back carries the key that
            // ExecuteWithAntiForgery returned.
            result.TokenKey = tokenKey;
            return result;
        }

        public RecentReviewsResult ReportReview(int reviewId, string reportDescription)
        {
            // Same guarded pattern as DeleteReview.
            var result = new RecentReviewsResult { IsSuccess = false };
            var tokenKey = ExecuteWithAntiForgery(delegate()
            {
                result = new RecentReviewsController().ReportReview(reviewId, reportDescription);
            });
            result.TokenKey = tokenKey;
            return result;
        }

        public RecentReviewsResult PostComment(string entityId, Guid pageId, string header, string body)
        {
            // Same guarded pattern, posting a header and body for the given entity and page.
            var result = new RecentReviewsResult { IsSuccess = false };
            var tokenKey = ExecuteWithAntiForgery(delegate()
            {
                result = new RecentReviewsController().PostComment(entityId, pageId, header, body);
            });
            result.TokenKey = tokenKey;
            return result;
        }
    }
}
