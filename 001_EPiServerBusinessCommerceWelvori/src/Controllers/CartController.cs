/*
 * Adds catalog entries to the current cart and moves them from the cart to the wish list. The cart
 * helpers, catalog lookup and response group are supplied through the second constructor. Both
 * public methods throw on an empty code or a quantity below one. Both do nothing when the catalog
 * has no entry for the code.
 */
using EPiServer.Business.Commerce.Welvoria.Helpers;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Website.Helpers;
using System;
using System.IO;
using System.Linq;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class CartController
    {
        private readonly CartHelper _cartHelper;
        /// <summary>
        /// Passed to AddEntry when a new line goes into the cart; the parameterless constructor
        /// binds it to the wish list.
        /// </summary>
        private readonly CartHelper _cartHelperToRemove;
        private readonly ProductHelper _productHelper;
        private CatalogEntryResponseGroup _responseGroup;
        private Func<string, CatalogEntryResponseGroup, Entry> _getCatalogEntry;

        /// <summary>
        /// The current user's cart, the wish list that an entry added to the cart leaves, and the
        /// catalog.
        /// </summary>
        public CartController()
            : this(new CartHelper(Cart.DefaultName), new CartHelper(CartHelper.WishListName), new ProductHelper(),
                new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryFull), Mediachase.Commerce.Catalog.CatalogContext.Current.GetCatalogEntry)
        {
        }

        public CartController(CartHelper cartHelper, CartHelper cartHelperToRemove, ProductHelper productHelper, CatalogEntryResponseGroup responseGroup, Func<string, CatalogEntryResponseGroup, Entry> getCatalogEntry)
        {
            _cartHelper = cartHelper;
            _cartHelperToRemove = cartHelperToRemove;
            _productHelper = productHelper;
            _responseGroup = responseGroup;
            _getCatalogEntry = getCatalogEntry;

            // Clear Authorized and Captured Totals
            if (_cartHelper != null && _cartHelper.OrderForm != null)
            {
                // The totals change only in memory here; the constructor itself never calls
                // AcceptChanges.
                _cartHelper.OrderForm.AuthorizedPaymentTotal = 0m;
                _cartHelper.OrderForm.CapturedPaymentTotal = 0m;
            }
        }

        public virtual void AddToCart(string productCode, int quantity)
        {
            if (string.IsNullOrEmpty(productCode))
            {
                throw new ArgumentNullException("productCode");
            }

            if (quantity <= 0)
            {
                throw new InvalidDataException("quantity");
            }

            Entry entry = _getCatalogEntry.Invoke(productCode, _responseGroup);
            if (entry == null)
            {
                return;
            }

            // Computed before the checks below; a request over this limit is dropped, not reduced,
            // so with a maximum of 3 a quantity of 5 adds nothing.
            var maximumQuantity = _productHelper.CalculateMaximumQuantity(entry, _cartHelper);

            // Entries that are inactive, not yet started or already ended are ignored without an
            // error.
            if (!entry.IsActive || entry.StartDate.CompareTo(DateTime.Now) > 0
                || entry.EndDate.CompareTo(DateTime.Now) < 0 || quantity > maximumQuantity)
            {
                return;
            }

            // check if added product is existed on the cart or not
            bool productInCart = false;
            foreach (LineItem item in _cartHelper.LineItems.Where(item => item.CatalogEntryId.Equals(entry.ID)))
            {
                // found added product, update its quantity 
                productInCart = true;
                // Each matching line grows, so if two lines hold the same entry, both get the full
                // quantity.
                item.Quantity += quantity;
            }

            // added product is not existed on the cart, add new line item to the cart
            if (!productInCart)
            {
                // Only a new line goes through AddEntry; an updated quantity is stored by the
                // AcceptChanges call instead.
                _cartHelper.AddEntry(entry, quantity, false, _cartHelperToRemove);
            }
            else
            {
                // update to db;
                _cartHelper.Cart.AcceptChanges();
            }
        }

        public virtual void AddToWishList(string productCode, int quantity)
        {
            if (string.IsNullOrEmpty(productCode))
            {
                throw new ArgumentNullException("productCode");
            }

            if (quantity <= 0)
            {
                throw new InvalidDataException("quantity");
            }

            Entry entry = _getCatalogEntry.Invoke(productCode, _responseGroup);
            if (entry == null)
            {
                return;
            }

            // Inactive entries leave both the cart and the wish list unchanged.
            if (entry.IsActive)
            {
                // The wish list is opened for the current user and market on each call, separately
                // from the helpers given to the constructor.
                var wishListHelper = new CartHelper(CartHelper.WishListName, SecurityContext.Current.CurrentUserId, new MarketStorage().GetCurrentMarket());

                // Get the matching item
                var lineItem = _cartHelper.LineItems.FirstOrDefault(item => item.CatalogEntryId == entry.ID);
                // When the entry is in the cart, the cart line's own quantity moves over instead
                // of the argument, so 4 in the cart with 1 requested puts 4 on the wish list.
                if (lineItem != null)
                {
                    // Add entry to Wishlist
                    wishListHelper.AddEntry(entry, lineItem.Quantity, false);

                    // Remove item in Cart
                    lineItem.Delete();
                    // An emptied cart is deleted before the changes are saved.
                    if (_cartHelper.IsEmpty)
                        _cartHelper.Delete();

                    _cartHelper.Cart.AcceptChanges();
                }
                else
                {
                    // Add entry to Wishlist
                    wishListHelper.AddEntry(entry, quantity, false);
                }
            }
        }
    }
}
