/*
 * Merges product, review and CMS page search results into one paged list by interleaving them: one
 * product, then one review, then one page, repeating. Search first reads the three totals through
 * one-record queries. It then walks a shared record index across the sections and fetches a single
 * record per step once that index reaches the starting record. The position counters are fields
 * that Search continues from without resetting, so they start at zero only on a fresh instance.
 */
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Services;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class SearchAllController
    {
        private SearchProductController _productController;
        private SearchReviewController _reviewController;
        private SearchPagesController _pagesController;

        private SearchProductService _searchProductService;

        /// <summary>
        /// Totals per section, read once per search from one-record queries and compared against
        /// the counters below to tell when a section is used up.
        /// </summary>
        private int _productTotalCount;
        private int _reviewTotalCount;
        private int _cmsPagesTotalCount;

        /// <summary>
        /// Records consumed so far from each section and, in _recordIdx, across all sections
        /// together; the loop in Search stops on these.
        /// </summary>
        private int _productCount;
        private int _reviewCount;
        private int _cmspagesCount;
        private int _recordIdx;

        public SearchAllController()
            : this(new SearchProductController(), new SearchReviewController(), new SearchPagesController(),
            new SearchProductService())
        {
        }

        public SearchAllController(SearchProductController productController, SearchReviewController reviewController, SearchPagesController pagesController,
            SearchProductService searchProductService)
        {
            _productController = productController;
            _reviewController = reviewController;
            _pagesController = pagesController;
            _searchProductService = searchProductService;
        }

        public SearchAllResult Search(int startingRecord, int recordsToRetrieve, string languageCode, string keyword)
        {
            var result = new SearchAllResult { IsSuccess = true };

            GetSearchAllTotalCount(keyword);
            result.ProductCount = _productTotalCount;
            result.ReviewCount = _reviewTotalCount;
            result.CmsPagesCount = _cmsPagesTotalCount;
            result.TotalCount = _productTotalCount + _reviewTotalCount + _cmsPagesTotalCount;

            // A value of -1 asks for counts only, returning before any item is fetched.
            if (recordsToRetrieve == -1)
                return result;

            var idxSection = 0;
            var searchItems = new System.Collections.Generic.List<SearchAllResultItem>();
            // The language must be set before GetProduct converts products with this service.
            _searchProductService.LanguageCode = languageCode;

            // Each pass handles one section, in the order product, review, page, and the condition
            // is checked after each. The loop stops once the shared index reaches startingRecord +
            // recordsToRetrieve or all three sections are used up. With 2 products, no reviews, 1
            // page, start 0 and 10 requested, it visits product (index 0), page (1), product (2),
            // then finds every section exhausted.
            do
            {
                if (idxSection == 0)
                {
                    var product = ProcessProductRecord(keyword, startingRecord);

                    if (product != null)
                    {
                        searchItems.Add(product);
                    }

                    idxSection += 1;
                }
                else if (idxSection == 1)
                {
                    var review = ProcessReviewRecord(keyword, startingRecord);

                    if (review != null)
                    {
                        searchItems.Add(review);
                    }

                    idxSection += 1;
                }
                else
                    if (idxSection == 2)
                    {
                        var pages = ProcessCmsPageRecord(keyword, startingRecord);
                        if (pages != null)
                        {
                            searchItems.Add(pages);
                        }
                        idxSection = 0;
                    }

            } while (!(_recordIdx == (startingRecord + recordsToRetrieve) || (_productCount == _productTotalCount && _reviewCount == _reviewTotalCount && _cmspagesCount == _cmsPagesTotalCount)));

            result.SearchAllItems = searchItems;
            return result;
        }

        private SearchAllResultItem ProcessCmsPageRecord(string keyword, int startingRecord)
        {
            SearchAllResultItem searchResult = null;

            // An exhausted section returns null without moving the shared index, so it takes no
            // slot in the merged order.
            if (_cmspagesCount < _cmsPagesTotalCount)
            {
                // Records before startingRecord are counted but not fetched; with a start of 20,
                // the first twenty merged positions only advance counters.
                if (_recordIdx >= startingRecord)
                {
                    searchResult = GetCmsPage(keyword, _cmspagesCount);
                }

                _cmspagesCount += 1;
                _recordIdx += 1;
            }

            return searchResult;
        }

        private SearchAllResultItem ProcessReviewRecord(string keyword, int startingRecord)
        {
            SearchAllResultItem searchResult = null;

            if (_reviewCount < _reviewTotalCount)
            {
                if (_recordIdx >= startingRecord)
                {
                    searchResult = GetReview(keyword, _reviewCount);
                }

                _reviewCount += 1;
                _recordIdx += 1;
            }

            return searchResult;
        }

        private SearchAllResultItem ProcessProductRecord(string keyword, int startingRecord)
        {
            SearchAllResultItem searchResult = null;

            if (_productCount < _productTotalCount)
            {
                if (_recordIdx >= startingRecord)
                {
                    searchResult = GetProduct(keyword, _productCount);
                }

                _recordIdx += 1;
                _productCount += 1;
            }

            return searchResult;
        }

        private SearchAllResultItem GetCmsPage(string keyword, int cmspagesCount)
        {
            // Asks the page search for the single record at this section offset and wraps the
            // first item returned, or gives null when nothing comes back.
            var cmsPages = _pagesController.SearchPagesByKeyword(keyword, cmspagesCount, 1);

            if (cmsPages.TotalCount > 0)
            {
                foreach (var item in cmsPages.Items)
                {
                    return new SearchAllResultItem
                    {
                        CmsPage = item
                    };
                }
            }

            return null;
        }

        private SearchAllResultItem GetReview(string keyword, int reviewCount)
        {
            var reviews = _reviewController.Search(reviewCount, 1, keyword);

            if (reviews.TotalCount > 0)
            {
                foreach (var item in reviews.Items)
                {
                    return new SearchAllResultItem
                    {
                        Review = item
                    };
                }
            }

            return null;
        }

        private SearchAllResultItem GetProduct(string keyword, int productCount)
        {
            // Fetches the single product at this section offset and converts it to an overview
            // with the language set in Search.
            var products = _productController.Search(productCount, 1, keyword);

            if (products.TotalResults > 0)
            {
                return new SearchAllResultItem
                {
                    Product = _searchProductService.ToProductOverview(products[0])
                };
            }

            return null;
        }

        private void GetSearchAllTotalCount(string keyword)
        {
            // Each search is run for one record only to read its total count.
            _productTotalCount = _productController.Search(0, 1, keyword).TotalResults;
            _reviewTotalCount = _reviewController.Search(0, 1, keyword).TotalCount;
            _cmsPagesTotalCount = _pagesController.SearchPagesByKeyword(keyword, 0, 1).TotalCount;
        }
    }
}
