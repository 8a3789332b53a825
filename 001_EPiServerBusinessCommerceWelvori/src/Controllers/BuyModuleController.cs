/*
 * Builds what a product buy module shows for one catalog entry: formatted main and discount
 * prices, discount percent and amount, quantity choices, promotion names and whether the entry is
 * in the compare list. Every collaborator comes in through the second constructor, so the lookup,
 * pricing, cart and compare-list behaviour can be swapped. The parameterless constructor wires the
 * live ones. A result object comes back on every path that finishes, with IsSuccess telling
 * whether an entry was found.
 */
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Services;
using log4net;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Website.Helpers;
using PromotionHelper = EPiServer.Business.Commerce.Welvoria.Helpers.PromotionHelper;
using System;
using System.Globalization;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class BuyModuleController
    {
        /// <summary>
        /// Looks up an entry by code with the given response group; GetBuyModuleInformation asks
        /// only for the ItemSeo group.
        /// </summary>
        Func<string, CatalogEntryResponseGroup, Entry> _getCatalogEntry;
        private PromotionHelper _promotionHelper;
        private Func<string, ResultMessage> _isInCompareList;
        private CartHelper _cartHelper;
        private ProductHelper _productHelper;
        private IStoreHelper _storeHelper;
        private static readonly ILog _log = LogManager.GetLogger(typeof(BuyModuleController));

        /// <summary>
        /// The controller as the buy-module service uses it: entries from the catalog context, the
        /// current visitor's cart in the current market and the compare list's cookies.
        /// </summary>
        public BuyModuleController()
            : this((code, responseGroup) => CatalogContext.Current.GetCatalogEntry(code, responseGroup), new PromotionHelper(),
            new CompareProductService().IsInCompareList,
            new CartHelper(Mediachase.Commerce.Orders.Cart.DefaultName, Mediachase.Commerce.Security.SecurityContext.Current.CurrentUserId, new MarketStorage().GetCurrentMarket()),
            new ProductHelper(), new DefaultStoreHelper())
        {
        }

        public BuyModuleController(Func<string, CatalogEntryResponseGroup, Entry> getCatalogContext, PromotionHelper promotionHelper, Func<string, ResultMessage> isInCompareList, CartHelper cartHelper, ProductHelper productHelper, IStoreHelper storeHelper)
        {
            _getCatalogEntry = getCatalogContext;
            _promotionHelper = promotionHelper;
            _isInCompareList = isInCompareList;
            _cartHelper = cartHelper;
            _productHelper = productHelper;
            _storeHelper = storeHelper;
        }

        /// <summary>
        /// When the store helper has no current price, the price, quantity and promotion fields
        /// stay unset, yet the call still succeeds and fills IsInCompareList.
        /// </summary>
        public BuyModuleItemResult GetBuyModuleInformation(string productCode, string languageCode)
        {
            _log.Info("Start GetBuyModuleInformation method");

            // Starts as a failure so each early return reports IsSuccess false without touching
            // any other field.
            var result = new BuyModuleItemResult {IsSuccess = false};

            if (string.IsNullOrEmpty(productCode) || string.IsNullOrEmpty(languageCode))
            {
                _log.Warn(string.Format("Product Code Or Language Code is invalid - Product Cocde: {0} & Language Code: {1}", productCode, languageCode));
                return result;
            }

            var entry = _getCatalogEntry.Invoke(productCode, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.ItemSeo));
            if (entry == null)
            {
                _log.Warn("Can not get entry information");
                return result;
            }

            var price = _storeHelper.GetCurrentPrice(entry);
            if (price != null)
            {
                result.MainPrice = price.Money.ToString();

                var discountPrice = _storeHelper.GetDiscountPrice(entry, price);
                // The discount is shown only when it lies strictly between zero and the main
                // price; for a main price of 100, a discount of 100, 0 or 120 gives an empty
                // string.
                result.DiscountPrice = discountPrice != null && discountPrice.Money.Amount > 0 && discountPrice.Money.Amount < price.Money.Amount
                    ? discountPrice.Money.ToString()
                    : string.Empty;

                result.Quantities = _productHelper.GetQuantities(entry, _cartHelper);

                result.Promotions = _promotionHelper.GetPromotionsName(entry, languageCode);

                // only calculate if discount price is not null and main price greater than 0
                if (discountPrice != null && price.Money.Amount > 0)
                {
                    // Example: main 200 and discount 150 give (200 - 150) / 200 * 100 = 25,
                    // written as "25%" with invariant formatting; Math.Round on a decimal rounds
                    // halves to even, so 12.5 becomes 12.
                    result.DiscountPercent = string.Format(CultureInfo.InvariantCulture, "{0}{1}",
                                                System.Math.Round((price.Money.Amount - discountPrice.Money.Amount)/
                                                                    price.Money.Amount*100), "%");

                    // The difference is wrapped as money in the discount price's currency, so 200
                    // minus 150 gives 50 in that currency.
                    result.DiscountAmount = new Mediachase.Commerce.Money(price.Money.Amount - discountPrice.Money.Amount, discountPrice.Money.Currency).ToString();
                }
            }

            // This runs whether or not a price was found; the compare list is queried by the
            // entry's ID, not by the product code that was passed in.
            result.IsInCompareList = _isInCompareList.Invoke(entry.ID).IsSuccess;
            result.IsSuccess = true;

            _log.Info("The getting buy module information job completed successfully");

            return result;
        }
    }
}
