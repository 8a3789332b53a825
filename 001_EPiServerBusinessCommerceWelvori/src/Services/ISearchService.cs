/*
 * Declares a JSON WCF contract for keyword search across all content, across CMS pages only, or
 * across product reviews. Each search is paged by startingRecord and recordsToRetrieve.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using EPiServer.Business.Commerce.Welvoria.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    [ServiceContract]
    public interface ISearchService
    {
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        SearchAllResult SearchAllByKeyword(int startingRecord, int recordsToRetrieve, string languageCode, string keyword);

        /// <summary>
        /// Parameter order differs here and in SearchReview: keyword comes first, while
        /// SearchAllByKeyword takes it last, after languageCode.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        CmsPageSearchResult SearchPagesByKeyword(string keyword, int startingRecord, int recordsToRetrieve);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ProductReviewSearchResult SearchReview(int startingRecord, int recordsToRetrieve, string keyword);
    }
}
