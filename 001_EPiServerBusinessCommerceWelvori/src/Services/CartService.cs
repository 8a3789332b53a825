/*
 * Exposes cart and wish-list additions as a WCF service that checks input before handing work to a
 * CartController. Each operation rejects an empty product code or a quantity below one with a
 * translated message. Otherwise it runs the controller call through ExecuteWithAntiForgery,
 * inherited from ServiceBase, and returns the key that call yields. Both operations share only the
 * controller and language manager set in the constructor.
 */
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using EPiServer.Business.Commerce.Welvoria.Controllers;
// (using EPiServer.Business.Commerce.Welvoria.Controls: no such namespace in the tree and nothing here used it)
using EPiServer.Business.Commerce.Welvoria.Objects;
// (using EPiServer.Business.Commerce.Welvoria.Utils: no such namespace in the tree and nothing here used it)

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// Allowed lets the service run whether or not the host enables ASP.NET compatibility mode.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class CartService : ServiceBase, ICartService
    {
        private CartController _cartController;
        private ILanguageManager _languageManager;

        /// <summary>
        /// Builds default collaborators so a host can create the service without supplying them.
        /// </summary>
        public CartService() : this(new CartController(), new DefaultLanguageManager())
        {
        }

        public CartService(CartController cartController, ILanguageManager languageManager)
        {
            _cartController = cartController;
            _languageManager = languageManager;
        }

        public ResultMessage AddToCart(string productCode, int quantity)
        {
            if (string.IsNullOrEmpty(productCode))
            {
                return new ResultMessage { IsSuccess = false, Message = _languageManager.Translate("/Welvoria/Service/NoProductCode") };
            }
            // Zero and negative quantities are refused, so 1 is the smallest accepted quantity.
            if (quantity <= 0)
            {
                return new ResultMessage { IsSuccess = false, Message = _languageManager.Translate("/Welvoria/Service/NoProductQuantity") };
            }

            var result = new ResultMessage { IsSuccess = false, Message = string.Empty };
            var key = ExecuteWithAntiForgery(() =>
            {
                _cartController.AddToCart(productCode, quantity);
            });

            // The key from ExecuteWithAntiForgery reaches the caller in TokenKey, and success is
            // reported once that call returns, with Message left empty.
            result.TokenKey = key;
            result.IsSuccess = true;
            return result;
        }

        public ResultMessage AddToWishList(string productCode, int quantity)
        {
            if (string.IsNullOrEmpty(productCode))
            {
                return new ResultMessage { IsSuccess = false, Message = _languageManager.Translate("/Welvoria/Service/NoProductCode") };
            }
            if (quantity <= 0)
            {
                return new ResultMessage { IsSuccess = false, Message = _languageManager.Translate("/Welvoria/Service/NoProductQuantity") };
            }

            var result = new ResultMessage { IsSuccess = false, Message = string.Empty };
            // Same checks as AddToCart, but the controller call adds to the wish list.
            var key = ExecuteWithAntiForgery(() =>
            {
                _cartController.AddToWishList(productCode, quantity);
            });

            result.TokenKey = key;
            result.IsSuccess = true;
            return result;
        }
    }
}
