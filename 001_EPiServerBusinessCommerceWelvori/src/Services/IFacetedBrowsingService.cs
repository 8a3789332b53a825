using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using EPiServer.Business.Commerce.Welvoria.Objects.FacetedBrowsing;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// Service providing operations to do faceted brosing search.
    /// </summary>
    [ServiceContract]
    public interface IFacetedBrowsingService
    {
        /// <summary>
        /// Gets FacetedBrowsingServiceResult. <see cref="ListAll"/> 
        /// </summary>
        /// <param name="catalogNodeCode">The catalog node code.</param>
        /// <param name="cacheTimeout">The cache timeout.</param>
        /// <returns>
        /// A <see cref="FacetedBrowsingServiceResult"/> object.
        /// </returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        FacetedBrowsingServiceResult ListAll(string catalogNodeCode, int cacheTimeout);

        /// <summary>
        /// Lists the specified mapped filters, <see cref="List"/> 
        /// </summary>
        /// <param name="mappedFilters">The mapped filters.</param>
        /// <param name="catalogNodeCode">The catalog node code.</param>
        /// <param name="cacheTimeout">The cache timeout.</param>
        /// <returns>
        /// A <see cref="FacetedBrowsingServiceResult"/> object.
        /// </returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        FacetedBrowsingServiceResult List(string mappedFilters, string catalogNodeCode, int cacheTimeout);
    }
}
