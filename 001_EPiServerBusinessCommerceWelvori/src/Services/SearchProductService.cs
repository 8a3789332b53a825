using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Catalog;
using System.ServiceModel.Activation;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Framework.Localization;
using System.Globalization;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using Mediachase.Commerce.Website.Helpers;
using PromotionHelper = EPiServer.Business.Commerce.Welvoria.Helpers.PromotionHelper;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// Searches products and maps catalog entries to overview objects.
    /// </summary>
    [AspNetCompatibilityRequirementsAttribute(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class SearchProductService : ServiceBase, ISearchProductService
    {
        /// <summary>
        /// Wraps the static URI helpers so they can be used through IUriSupport.
        /// </summary>
        private class PrivateUriSupport : IUriSupport
        {
            public string ResolveUrlBySettings(string path)
            {
                return EPiServer.UriSupport.ResolveUrlBySettings(path);
            }

            public string AbsoluteUrlBySettings(string path)
            {
                return EPiServer.UriSupport.AbsoluteUrlBySettings(path);
            }
        }

        /// <summary>
        /// Short descriptions are limited to this many characters.
        /// </summary>
        private const int MAX_DESCRIPTION_CHAR = 200;

        private SearchProductController _searchProductControllerHandler;
        private ICatalogSystem _catalogContext;
        private ILanguageManager _languageManager;
        private IUriSupport _uriSupport;
        private IStoreHelper _storeHelper;
        private RatingHelper _ratingHelper;
        private Func<string, ResultMessage> _isInCompareList;
        private PromotionHelper _promotionHelper;
        private string _languageCode;
        private CartHelper _cartHelper;
        private ProductHelper _productHelper;

        /// <summary>
        /// Constructor
        /// </summary>
        public SearchProductService(SearchProductController searchProductHandler, ICatalogSystem catalogContext, ILanguageManager languageManager, IUriSupport uriSupport, IStoreHelper storeHelper, Func<string, ResultMessage> isInCompareList, PromotionHelper promotionHelper, CartHelper cartHelper, RatingHelper ratingHelper, ProductHelper productHelper)
        {
            _searchProductControllerHandler = searchProductHandler;
            _catalogContext = catalogContext;
            _languageManager = languageManager;
            _uriSupport = uriSupport;
            _storeHelper = storeHelper;
            _isInCompareList = isInCompareList;
            _promotionHelper = promotionHelper;
            _cartHelper = cartHelper;
            _ratingHelper = ratingHelper;
            _productHelper = productHelper;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SearchProductService(SearchProductController searchProductHandler, ICatalogSystem catalogContext, ILanguageManager languageManager)
        {
            _searchProductControllerHandler = searchProductHandler;
            _catalogContext = catalogContext;
            _languageManager = languageManager;
        }

        /// <summary>
        /// The language which will be used to return data.
        /// </summary>
        public string LanguageCode
        {
            get
            {
                return _languageCode;
            }
            set
            {
                _languageCode = value;
            }
        }

        /// <summary>
        /// Search product under a specified navigation category
        /// </summary>
        /// <param name="catalogNodeCode">Navigation catalog code</param>
        /// <param name="startingRecord">Starting record index</param>
        /// <param name="recordsToRetrieve">Number of maximum records to retrieve</param>
        /// <param name="languageCode">Language use to retrieve the data</param>
        /// <param name="mappedFilters">Mapped filter values returned from the mapFilters operation</param>
        /// <returns>ProductOverviewResult</returns>
        public ProductOverviewResult SearchProducts(string catalogNodeCode, int startingRecord, int recordsToRetrieve, string languageCode, string mappedFilters)
        {
            // Stored on the instance so ToProductOverview can pass it to the promotion lookup.
            _languageCode = languageCode;
            ProductOverviewResult result = new ProductOverviewResult { IsSuccess = false };
            Entries searchResults = _searchProductControllerHandler.Search(catalogNodeCode, startingRecord, recordsToRetrieve, mappedFilters);
            // An empty search still counts as success, with an empty list, a count of zero and a
            // "no products" message.
            if (searchResults.IsEmpty())
            {
                result.IsSuccess = true;
                result.Items = new List<ProductOverview>();
                result.ProductCount = 0;
                result.CatalogNodeMessage = _languageManager.Translate("/Welvoria/Service/NoProductInCatalog");
                return result;
            }
            var productOverviews = new List<ProductOverview>();
            // Only the requested page of entries is mapped.
            foreach (var entry in searchResults.Entry)
            {
                productOverviews.Add(ToProductOverview(entry));
            }
            result.Items = productOverviews;
            // Uses the total number of matches, so paging can show more than the page size.
            result.ProductCount = searchResults.TotalResults;
            // The message depends on whether the node code resolves to a catalog node.
            result.CatalogNodeMessage = GetCatalogNodeMessage(catalogNodeCode, searchResults.TotalResults);
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Search product by keyword
        /// </summary>
        /// <param name="startingRecord">Starting record index</param>
        /// <param name="recordsToRetrieve">Number of maximum records to retrieve</param>
        /// <param name="languageCode">Language use to retrieve the data</param>
        /// <param name="keyword">keyword</param>
        public ProductOverviewResult SearchProductsByKeyword(int startingRecord, int recordsToRetrieve, string languageCode, string keyword)
        {
            // Each search call resets the language used for promotions.
            _languageCode = languageCode;

            ProductOverviewResult result = new ProductOverviewResult { IsSuccess = false };
            Entries searchResults = _searchProductControllerHandler.Search(startingRecord, recordsToRetrieve, keyword);
            if (searchResults.IsEmpty())
            {
                result.IsSuccess = true;
                result.Items = new List<ProductOverview>();
                result.ProductCount = 0;
                result.CatalogNodeMessage = _languageManager.Translate("/Welvoria/Service/NoProductInCatalog");
                return result;
            }
            var productOverviews = new List<ProductOverview>();
            foreach (var entry in searchResults.Entry)
            {
                productOverviews.Add(ToProductOverview(entry));
            }
            result.Items = productOverviews;
            result.ProductCount = searchResults.TotalResults;
            // Keyword search has no catalog node context, so the message is empty.
            result.CatalogNodeMessage = string.Empty;
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Convert Entry object to ProductOverview object
        /// </summary>
        /// <param name="entry">Entry object</param>
        /// <returns>ProductOverview</returns>
        public virtual ProductOverview ToProductOverview(Entry entry)
        {
            if (entry == null)
            {
                return null;
            }
            ProductOverview productOverview = new ProductOverview();
            productOverview.Code = entry.ID;
            // The display name is HTML-encoded because it is rendered as markup.
            productOverview.Name = _storeHelper.GetEntryDisplayName(entry).ToHtmlEncoded();
            productOverview.ProductPageLink = _uriSupport.ResolveUrlBySettings(_storeHelper.GetEntryPath(entry));
            productOverview.EncodedProductPageLink = System.Web.HttpUtility.UrlEncode(_uriSupport.AbsoluteUrlBySettings(_storeHelper.GetEntryPath(entry)));
            productOverview.Image = _storeHelper.GetThumbnailImageLink(entry);
            productOverview.Rating = _ratingHelper.GetRoundedRating(entry.ID);
            productOverview.NumberOfReview = _productHelper.GetNumberOfReview(entry.ID);
            productOverview.ShortDescription = _productHelper.GetProductDescription(entry, MAX_DESCRIPTION_CHAR);
            // Promotions are looked up only for entries placed in catalog nodes. Otherwise
            // Promotions stays null.
            if (entry.Nodes != null)
            {
                productOverview.Promotions = _promotionHelper.GetPromotionsName(entry, _languageCode);
            }
            var currentPrice = _storeHelper.GetCurrentPrice(entry);
            var discountPrice = _storeHelper.GetDiscountPrice(entry, currentPrice);

            // A discount is shown only when it is positive and below the current price. For
            // example, 8.00 against 10.00 shows 8.00, while 10.00 against 10.00 shows an empty
            // string.
            productOverview.DiscountPrice = discountPrice != null && discountPrice.Money.Amount > 0 && discountPrice.Money.Amount < currentPrice.Money.Amount ? discountPrice.Money.ToString() : string.Empty;

            // A positive current price avoids division by zero.
            if (discountPrice != null && currentPrice != null && currentPrice.Money.Amount > 0)
            {
                // The saving percentage is rounded to the nearest whole number. For example,
                // current 10.00 and discount 7.50 gives (2.50 / 10.00) × 100 = 25.
                productOverview.SaveInformation = string.Format(CultureInfo.InvariantCulture, _languageManager.Translate("/Welvoria/Service/saveinformation"), Math.Round(((currentPrice.Money.Amount - discountPrice.Money.Amount) / currentPrice.Money.Amount) * 100));
            }

            // The list price and the quantity choices are filled in only when a current price
            // exists.
            if (currentPrice != null)
            {
                productOverview.ListPrice = currentPrice.Money.ToString();
                productOverview.Quantities = _productHelper.GetQuantities(entry, _cartHelper);
            }
            else
            {
                productOverview.Quantities = new List<int>();
            }
            // The compare-list check is delegated to the injected function, keyed by entry id.
            productOverview.IsInCompareList = _isInCompareList.Invoke(entry.ID).IsSuccess;
            return productOverview;
        }

        private string GetCatalogNodeMessage(string catalogNodeCode, int numberOfProducts)
        {
            // A known node gives a product-count message. An unknown code is echoed in a "no
            // catalog node" message.
            CatalogNode catalogNode = _catalogContext.GetCatalogNode(catalogNodeCode);
            if (catalogNode != null)
            {
                return string.Format(CultureInfo.InvariantCulture, _languageManager.Translate("/Welvoria/Service/NumberOfProducts"), numberOfProducts);
            }
            return string.Format(CultureInfo.InvariantCulture, _languageManager.Translate("/Welvoria/Service/NoCatalogNode"), catalogNodeCode);
        }

        /// <summary>
        /// The service as the web server creates it for a request: the catalog, the current visitor's cart in the
        /// current market, and the site's helpers.
        /// </summary>
        public SearchProductService()
            : this(new SearchProductController(), CatalogContext.Current, new DefaultLanguageManager(), new PrivateUriSupport(), new DefaultStoreHelper(),
                code => new CompareProductService().IsInCompareList(code), new PromotionHelper(),
                new CartHelper(Mediachase.Commerce.Orders.Cart.DefaultName, Mediachase.Commerce.Security.SecurityContext.Current.CurrentUserId, new MarketStorage().GetCurrentMarket()),
                null, new ProductHelper())
        {
        }
    }
}
