/*
 * Defines a WCF service contract whose two POST operations read the wish-list products or remove
 * one line item, each answering with a WishListResult as JSON.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using EPiServer.Business.Commerce.Welvoria.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    [ServiceContract]
    public interface IWishListService
    {
        /// <summary>
        /// With WrappedRequest, the parameters arrive wrapped in one JSON body object keyed by
        /// parameter name.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "POST",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = WebMessageFormat.Json)]
        WishListResult GetWishListProducts(string languageCode);

        [OperationContract]
        [WebInvoke(
            Method = "POST",
            BodyStyle = WebMessageBodyStyle.WrappedRequest,
            ResponseFormat = WebMessageFormat.Json)]
        WishListResult RemoveProduct(int lineItemId, string languageCode);
    }
}
