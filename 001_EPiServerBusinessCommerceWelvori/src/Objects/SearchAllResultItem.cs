/*
 * One hit in a combined search, with one slot each for a product, a CMS page and a review.
 */
namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class SearchAllResultItem
    {
        public ProductOverview Product { get; set; }
        public CmsPageItem CmsPage { get; set; }
        public ProductReview Review { get; set; }
    }
}
