/*
 * Declares the JSON WCF contract for reviews: listing the current profile's reviews, a company's
 * latest reviews and a product's recent reviews, plus deleting, reporting and posting. Every
 * operation is a POST with its parameters wrapped in one JSON object.
 */
using System;
using System.ServiceModel;
using EPiServer.Business.Commerce.Welvoria.Objects;
using System.ServiceModel.Web;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    [ServiceContract]
    public interface IRecentReviewsService
    {
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ReviewsResult GetMyProfileReviews(bool viewAllMode, string languageCode);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ReviewsResult GetCompanyLatestReviews(bool isViewAllMode, string languageCode);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        RecentReviewsResult GetRecentReviews(string productCode, bool viewAllMode);

        /// <summary>
        /// Delete and report return the same RecentReviewsResult type as GetRecentReviews and
        /// identify the review by its integer id.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        RecentReviewsResult DeleteReview(int reviewId);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        RecentReviewsResult ReportReview(int reviewId, string reportDescription);

        /// <summary>
        /// Here entityId is a string and pageId a Guid, unlike the integer review ids that delete
        /// and report take.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        RecentReviewsResult PostComment(string entityId, Guid pageId, string header, string body);
    }
}
