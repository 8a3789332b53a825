/*
 * Declares a JSON WCF contract for paged product search, either within a catalog node narrowed by
 * mapped filters or by keyword; startingRecord and recordsToRetrieve choose the page.
 */
using EPiServer.Business.Commerce.Welvoria.Objects;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    [ServiceContract]
    public interface ISearchProductService
    {
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ProductOverviewResult SearchProducts(string catalogNodeCode, int startingRecord, int recordsToRetrieve, string languageCode, string mappedFilters);
        /// <summary>
        /// The keyword form takes no node code and no filters.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ProductOverviewResult SearchProductsByKeyword(int startingRecord, int recordsToRetrieve, string languageCode, string keyword);
    }
}
