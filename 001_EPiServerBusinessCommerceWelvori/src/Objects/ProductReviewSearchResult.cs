/*
 * Adds a TotalCount of all matches to a product review reply.
 */
namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class ProductReviewSearchResult : ProductReviewResult
    {
        public int TotalCount { get; set; }
    }
}
