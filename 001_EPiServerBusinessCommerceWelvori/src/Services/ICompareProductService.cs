using System.Linq;
using EPiServer.Business.Commerce.Welvoria.Objects;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// Service providing operations which is used in my compares product list.
    /// </summary>
    [ServiceContract]
    public interface ICompareProductService
    {
        /// <summary>
        /// Adds to compare list. <see cref="AddToCompareList"/> 
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <returns>
        /// A <see cref="ResultMessage"/> object.
        /// </returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ResultMessage AddToCompareList(string productCode);

        /// <summary>
        /// Removes from compare list. <see cref="RemoveFromCompareList"/> 
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <returns>
        /// A <see cref="ResultMessage"/> object.
        /// </returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ResultMessage RemoveFromCompareList(string productCode);

        /// <summary>
        /// Determines whether product is in compare list, <see cref="IsInCompareList"/>.
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <returns>
        /// A <see cref="ResultMessage"/> object.
        /// </returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ResultMessage IsInCompareList(string productCode);
    }
}
