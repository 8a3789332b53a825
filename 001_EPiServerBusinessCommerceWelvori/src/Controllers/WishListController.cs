/*
 * Reads and edits the current user's wish list, a cart kept under the wish list name for the
 * current market, and turns its lines into display items. Reading the list first validates and
 * saves the cart when it has been modified, under a lock shared by all instances. It then maps
 * each line whose catalog entry is found and active to an item with prices, rating, promotions,
 * description and quantities. Removal deletes the matching lines, saves the cart, and returns the
 * list read again.
 */
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Website.Helpers;
using PromotionHelper = EPiServer.Business.Commerce.Welvoria.Helpers.PromotionHelper;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class WishListController
    {
        const int MaxDescriptionLimit = 200;
        /// <summary>
        /// Static, so it is shared by every instance: the validate-and-save step and the save after
        /// removal never run at the same time in one process.
        /// </summary>
        static object _lock = new object();

        private IStoreHelper _storeHelper;
        private string _languageCode;
        private CartHelper _wishlistCartHelper;

        /// <summary>
        /// Created on first use for the current user id and current market, then reused for the
        /// life of this controller.
        /// </summary>
        public CartHelper WishListCartHelper
        {
            get
            {
                if (_wishlistCartHelper == null)
                {
                    _wishlistCartHelper = new CartHelper(CartHelper.WishListName,
                        SecurityContext.Current.CurrentUserId, new MarketStorage().GetCurrentMarket());
                }
                return _wishlistCartHelper;
            }
        }

        public virtual WishListResult WishListProducts
        {
            get
            {
                // Validation runs only for a non-empty cart in the modified state, with the
                // provider id set to FrontEnd before the CartValidate workflow and the result
                // saved afterwards.
                if (!WishListCartHelper.IsEmpty &&
                    WishListCartHelper.Cart.ObjectState == Mediachase.MetaDataPlus.MetaObjectState.Modified)
                {
                    lock (_lock)
                    {
                        WishListCartHelper.Cart.ProviderId = "FrontEnd";
                        WishListCartHelper.RunWorkflow("CartValidate");
                        WishListCartHelper.Cart.AcceptChanges();
                    }
                }

                var result = new WishListResult { IsSuccess = true };
                var wishlistItems = new List<WishListItem>();

                foreach (var lineItem in WishListCartHelper.LineItems)
                {
                    if (lineItem != null)
                    {
                        var item = GetWishListItem(lineItem);
                        if (item != null)
                        {
                            // The line item id is copied so that a caller can pass it back to
                            // RemoveFromWishList.
                            item.LineItemId = lineItem.LineItemId;
                            wishlistItems.Add(item);
                        }
                    }
                }

                result.Items = wishlistItems;

                // The empty message also appears when the cart has lines but none maps to an
                // active catalog entry.
                if (wishlistItems.Count == 0)
                {
                    result.Message = LocalizationService.GetString("/Welvoria/MyProfile/WishList/EmptyWishList");
                }

                return result;
            }
        }

        /// <summary>
        /// Uses an empty language code and DefaultStoreHelper for prices.
        /// </summary>
        public WishListController() : this(String.Empty, new DefaultStoreHelper())
        {
        }

        public WishListController(string languageCode, IStoreHelper storeHelper)
        {
            _languageCode = languageCode;
            _storeHelper = storeHelper;
        }

        public virtual WishListResult RemoveFromWishList(int lineItemId)
        {
            // Every line with the given id is deleted, and the deletion is saved under the shared
            // lock.
            foreach (var item in WishListCartHelper.LineItems)
            {
                if (item.LineItemId == lineItemId)
                {
                    item.Delete();
                }
            }

            lock (_lock)
            {
                WishListCartHelper.Cart.AcceptChanges();
            }

            // Returns the list read again through the property, which also validates the cart if
            // it is still modified.
            return WishListProducts;
        }

        private WishListItem GetWishListItem(LineItem item)
        {
            var entry = CatalogContext.Current.GetCatalogEntry(item.CatalogEntryId,
                new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.Variations));

            // Missing or inactive entries are left out of the displayed list but are not removed
            // from the cart.
            if (entry == null || !entry.IsActive)
            {
                return null;
            }

            return ToWishListItem(entry);
        }

        private WishListItem ToWishListItem(Entry entry)
        {
            var item = new WishListItem();
            var productHelper = new ProductHelper();

            item.Code = entry.ID;
            item.Name = Mediachase.Commerce.Website.Helpers.StoreHelper.GetEntryDisplayName(entry);
            item.ProductPageLink = UriSupport.ResolveUrlBySettings(Mediachase.Commerce.Website.Helpers.StoreHelper.GetEntryUrl(entry));
            item.Image = entry.GetThumbnailImageLink();
            item.Rating = new RatingHelper().GetRoundedRating(entry.ID);
            item.ShortDescription = productHelper.GetProductDescription(entry, MaxDescriptionLimit);

            if (entry.Nodes != null)
            {
                // Promotions are looked up only for entries that have catalog nodes.
                item.Promotions = new PromotionHelper().GetPromotionsName(entry, _languageCode);
            }

            // The sale price is derived from the current list price; with no sale price,
            // DiscountPrice is an empty string.
            var listPrice = _storeHelper.GetCurrentPrice(entry);
            var salePrice = _storeHelper.GetDiscountPrice(entry, listPrice);
            item.DiscountPrice = salePrice != null ? salePrice.Money.ToString() : string.Empty;

            if (salePrice != null && listPrice != null && listPrice.Money.Amount != 0)
            {
                // Percentage saved compared with the list price, rounded. A list price of 40.00
                // and a sale price of 30.00 give 25. A null or zero list price gives no save information.
                item.SaveInformation = String.Format(CultureInfo.InvariantCulture, LocalizationService.GetString("/Welvoria/Service/saveinformation"),
                    Decimal.Round((listPrice.Money.Amount - salePrice.Money.Amount) / listPrice.Money.Amount * 100));
            }

            item.ListPrice = listPrice == null ? string.Empty : listPrice.Money.ToString();
            // Quantities are worked out against the default shopping cart, not the wish list.
            item.Quantities = productHelper.GetQuantities(entry, new CartHelper(Cart.DefaultName));

            return item;
        }

        /// <summary>
        /// Resolved from the service locator on every access rather than stored.
        /// </summary>
        private static LocalizationService LocalizationService
        {
            get { return ServiceLocator.Current.GetInstance<LocalizationService>(); }
        }
    }
}
