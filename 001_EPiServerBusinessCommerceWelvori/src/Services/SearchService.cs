using System.ServiceModel.Activation;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// The site search: products, reviews and pages together, or pages and reviews alone.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class SearchService : ServiceBase, ISearchService
    {
        public SearchAllResult SearchAllByKeyword(int startingRecord, int recordsToRetrieve, string languageCode, string keyword)
        {
            return new SearchAllController().Search(startingRecord, recordsToRetrieve, languageCode, keyword);
        }

        public CmsPageSearchResult SearchPagesByKeyword(string keyword, int startingRecord, int recordsToRetrieve)
        {
            return new SearchPagesController().SearchPagesByKeyword(keyword, startingRecord, recordsToRetrieve);
        }

        public ProductReviewSearchResult SearchReview(int startingRecord, int recordsToRetrieve, string keyword)
        {
            return new SearchReviewController().Search(startingRecord, recordsToRetrieve, keyword);
        }
    }
}
