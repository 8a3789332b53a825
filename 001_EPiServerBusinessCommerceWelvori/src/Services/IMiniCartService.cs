using System.ServiceModel;
using System.ServiceModel.Web;
using EPiServer.Business.Commerce.Welvoria.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// Service providing operations which gets mini cart content.
    /// </summary>
    [ServiceContract]
    public interface IMiniCartService
    {
        /// <summary>
        /// Obtains the mini cart content. <see cref="ObtainMiniCartContent"/>
        /// </summary>
        /// <returns>
        /// A <see cref="MiniCartContent"/> object.
        /// </returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "GET", ResponseFormat = WebMessageFormat.Json)]
        MiniCartContent ObtainMiniCartContent();
    }
}
