/*
 * Declares a JSON WCF contract for comments on a catalog node: listing them, and reporting or
 * deleting one comment identified by entity type, node id and comment id. Each operation answers
 * with a ProductReviewResult.
 */
using EPiServer.Business.Commerce.Welvoria.Objects;
using System.ServiceModel;
using System.ServiceModel.Web;
using EPiServer.Business.Commerce.Services;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// Unlike the other service contracts here, this interface has no public modifier, so it is
    /// internal.
    /// </summary>
    [ServiceContract]
    interface IRegionCommentService
    {
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ProductReviewResult GetCommentList(int catalogNodeId);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ProductReviewResult ReportComment(CommentEntityType entityType, int catalogNodeId, int commentId, string reportDescription);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ProductReviewResult DeleteComment(CommentEntityType entityType, int catalogNodeId, int commentId);

    }
}
