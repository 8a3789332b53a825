using System.ServiceModel;
using System.ServiceModel.Web;
using EPiServer.Business.Commerce.Welvoria.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// Service providing buy module information for products.
    /// </summary>
    [ServiceContract]
    public interface IBuyModuleService
    {
        /// <summary>
        /// Gets buy module information. <see cref="GetBuyModuleInformation"/>
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <param name="languageCode">The language code.</param>
        /// <returns>
        /// A <see cref="BuyModuleItemResult"/> object.
        /// </returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        BuyModuleItemResult GetBuyModuleInformation(string productCode, string languageCode);
    }
}
