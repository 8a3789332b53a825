using System.ServiceModel.Activation;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// The current visitor's wish list in the current market.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class WishListService : ServiceBase, IWishListService
    {
        public WishListResult GetWishListProducts(string languageCode)
        {
            return new WishListController(languageCode, new DefaultStoreHelper()).WishListProducts;
        }

        public WishListResult RemoveProduct(int lineItemId, string languageCode)
        {
            return new WishListController(languageCode, new DefaultStoreHelper()).RemoveFromWishList(lineItemId);
        }
    }
}
