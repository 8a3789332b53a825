using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;
using EPiServer.Business.Commerce.Welvoria.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// Service providing operations which adds products to cart.
    /// </summary>
    [ServiceContract]
    public interface ICartService
    {
        /// <summary>
        /// Adds a product to cart. <see cref="AddToCart"/> 
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <param name="quantity">The quantity.</param>
        /// <returns>
        /// A <see cref="ResultMessage"/> object.
        /// </returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ResultMessage AddToCart(string productCode, int quantity);

        /// <summary>
        /// Adds a product to wishlist.<see cref="AddToWishList"/> 
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <param name="quantity">The quantity.</param>
        /// <returns>
        /// A <see cref="ResultMessage"/> object.
        /// </returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        ResultMessage AddToWishList(string productCode, int quantity);
    }
}
