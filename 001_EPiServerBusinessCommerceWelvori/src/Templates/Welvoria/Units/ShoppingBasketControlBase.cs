namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units
{
    using System.Collections.Generic;
    using System.Linq;

    using EPiServer.Business.Commerce.Welvoria.Helpers;

    using Mediachase.Commerce;
    using Mediachase.Commerce.Orders;
    using Mediachase.Commerce.Security;
    using Mediachase.Commerce.Website.Helpers;

    /// <summary>
    /// Base of the shopping basket's units: the current user's cart in the current market and its
    /// totals, in the cart's billing currency.
    /// </summary>
    public class ShoppingBasketControlBase : ControlBase
    {
        private CartHelper _cartHelper;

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

        protected virtual Currency BillingCurrency
        {
            get { return new Currency(CartHelper.Cart.BillingCurrency); }
        }

        /// <summary>
        /// The list prices times the quantities.
        /// </summary>
        protected Money SubTotalPrice
        {
            get { return new Money(CartHelper.LineItems.Sum(item => item.ListPrice * item.Quantity), BillingCurrency); }
        }

        /// <summary>
        /// The order form's discount: the total of its line items' discounts, order-level ones included.
        /// </summary>
        protected Money OrderDiscount
        {
            get { return new Money(CartHelper.OrderForm.DiscountAmount, BillingCurrency); }
        }

        /// <summary>
        /// The cart holds no discount of the customer's company apart from the promotions counted in
        /// <see cref="OrderDiscount"/>, so this is none.
        /// </summary>
        protected Money CompanyDiscount
        {
            get { return new Money(0m, BillingCurrency); }
        }

        protected Money TotalOrder
        {
            get { return SubTotalPrice - OrderDiscount - CompanyDiscount; }
        }

        protected Money GetItemDiscount(LineItem lineItem)
        {
            return new Money(lineItem == null ? 0m : lineItem.LineItemDiscountAmount, BillingCurrency);
        }

        /// <summary>
        /// The cart's line items; with isValidate, a cart that is not empty is first run through
        /// the cart-validate workflow and saved.
        /// </summary>
        protected virtual IEnumerable<LineItem> GetItemsInShoppingBasket(bool isValidate)
        {
            if (isValidate && !CartHelper.IsEmpty)
            {
                CartHelper.Cart.ProviderId = "FrontEnd";
                CartHelper.RunWorkflow("CartValidate");
                CartHelper.Cart.AcceptChanges();
            }

            return CartHelper.LineItems;
        }
    }
}
