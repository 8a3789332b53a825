/*
 * A flattened view of one catalog entry for product listings. It holds the display name, page
 * links, image, rating, review count, short description, promotion names, prices as formatted
 * strings, the compare-list flag and a list of quantities.
 */
using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class ProductOverview
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string ProductPageLink { get; set; }
        public string EncodedProductPageLink { get; set; }
        public string Image { get; set; }
        public string Rating { get; set; }
        public int NumberOfReview { get; set; }
        public string ShortDescription { get; set; }
        public IEnumerable<string> Promotions { get; set; }
        public string DiscountPrice { get; set; }
        public string ListPrice { get; set; }
        public string SaveInformation { get; set; }
        public bool IsInCompareList { get; set; }
        public IEnumerable<int> Quantities { get; set; }
    }
}
