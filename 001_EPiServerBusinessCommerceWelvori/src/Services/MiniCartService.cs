/*
 * Answers the mini cart request from the current user's default cart in the current market. It
 * revalidates a cart that has items, then reports the item count and the list-price subtotal less
 * the order form's discount.
 */
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using EPiServer.Business.Commerce.Welvoria.Objects;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Website.Helpers;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using Mediachase.Commerce.Security;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    [AspNetCompatibilityRequirementsAttribute(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class MiniCartService : ServiceBase, IMiniCartService
    {
        private CartHelper _cartHelper;
        /// <summary>
        /// Created on first use for the current user and market, then reused for the rest of this
        /// service instance's life.
        /// </summary>
        protected CartHelper CartHelper
        {
            get
            {
                if (_cartHelper == null)
                {
                    _cartHelper = new CartHelper(Cart.DefaultName, SecurityContext.Current.CurrentUserId, new MarketStorage().GetCurrentMarket());
                }
                return _cartHelper;
            }
        }

        public MiniCartContent ObtainMiniCartContent()
        {
            if (!CartHelper.IsEmpty)
            {
                // Validation and saving run only when the cart has items, and the provider id is
                // set before the CartValidate workflow runs.
                CartHelper.Cart.ProviderId = "FrontEnd";
                CartHelper.RunWorkflow("CartValidate");
                CartHelper.Cart.AcceptChanges();
            }

            // Reads the field directly; the IsEmpty check above has already created it through the
            // property.
            var currency = new Mediachase.Commerce.Currency(_cartHelper.Cart.BillingCurrency);
            var subtotal = new Mediachase.Commerce.Money(CartHelper.LineItems.Sum(item => item.ListPrice * item.Quantity), currency);
            // The form's discount is the total of its line items' discounts, order-level ones included.
            var discountAmount = new Mediachase.Commerce.Money(CartHelper.OrderForm.DiscountAmount, currency);
            // Example: two items at 10 and one at 5 give a subtotal of 25, and a form discount of
            // 3 leaves 22.
            var orderSubtotal = subtotal - discountAmount;
   
            return new MiniCartContent
            {
                ItemCount = CartHelper.GetTotalItemCount(),
                Subtotal = orderSubtotal,
                FormattedSubtotal = orderSubtotal.ToString()
            };
        }
    }
}
