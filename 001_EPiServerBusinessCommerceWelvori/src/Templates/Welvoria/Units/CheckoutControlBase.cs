namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units
{
    using System;
    using System.Collections.Generic;

    using EPiServer.Business.Commerce.Welvoria.Helpers;
    using EPiServer.Business.Commerce.Welvoria.Objects;

    using Mediachase.Commerce;
    using Mediachase.Commerce.Customers;
    using Mediachase.Commerce.Orders;
    using Mediachase.Commerce.Orders.Dto;
    using Mediachase.Commerce.Orders.Managers;
    using Mediachase.Commerce.Website;

    /// <summary>
    /// Base of the checkout steps and their address units: the basket of <see cref="ShoppingBasketControlBase"/>, priced
    /// in the site currency while it has none and validated as <see cref="RunCartValidateWorkflow"/> does, and the
    /// contact's preferred addresses.
    /// </summary>
    public class CheckoutControlBase : ShoppingBasketControlBase
    {
        /// <summary>
        /// The basket's billing currency, or the site currency while the basket has none.
        /// </summary>
        protected override Currency BillingCurrency
        {
            get
            {
                return String.IsNullOrEmpty(CartHelper.Cart.BillingCurrency) ? SiteContext.Current.Currency : new Currency(CartHelper.Cart.BillingCurrency);
            }
        }

        protected bool IsPostBack
        {
            get { return Page.IsPostBack; }
        }

        /// <summary>
        /// The countries addresses may be entered for.
        /// </summary>
        protected CountryDto Countries
        {
            get { return CountryManager.GetCountries(); }
        }

        /// <summary>
        /// The basket's line items, after the basket is validated as <see cref="RunCartValidateWorkflow"/> does.
        /// </summary>
        protected override IEnumerable<LineItem> GetItemsInShoppingBasket(bool isValidate)
        {
            RunCartValidateWorkflow(isValidate);
            return CartHelper.LineItems;
        }

        /// <summary>
        /// When asked, runs the cart-validate workflow and saves the basket, deleting it when no line is left.
        /// </summary>
        protected virtual void RunCartValidateWorkflow(bool isValidate)
        {
            if (isValidate && !CartHelper.IsEmpty)
            {
                CartHelper.Validate();
                if (CartHelper.IsEmpty)
                {
                    CartHelper.Delete();
                }
                CartHelper.Cart.AcceptChanges();
            }
        }

        /// <summary>
        /// The current contact's preferred shipping address, or null for a guest or a contact without one.
        /// </summary>
        protected Address GetPreferredShippingAddress()
        {
            var contact = CustomerContext.Current.CurrentContact;
            return ToAddress(contact == null ? null : contact.PreferredShippingAddress);
        }

        /// <summary>
        /// The current contact's preferred billing address, or null for a guest or a contact without one.
        /// </summary>
        protected Address GetPreferredBillingAddress()
        {
            var contact = CustomerContext.Current.CurrentContact;
            return ToAddress(contact == null ? null : contact.PreferredBillingAddress);
        }

        private Address ToAddress(CustomerAddress address)
        {
            return address == null ? null : new Address(address) { CountryName = GetCountryName(address.CountryCode) };
        }
    }
}
