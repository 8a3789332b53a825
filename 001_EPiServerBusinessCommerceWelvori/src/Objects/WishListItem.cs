/*
 * Display data for one wish list line: code, line item id, name, page link, image, rating, short
 * description, promotion texts, discount and list prices, savings text and a list of quantities.
 */
using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class WishListItem
    {
        public string Code { get; set; }
        public int LineItemId { get; set; }
        public string Name { get; set; }
        public string ProductPageLink { get; set; }
        public string Image { get; set; }
        public string Rating { get; set; }
        public string ShortDescription { get; set; }
        public IEnumerable<string> Promotions { get; set; }
        public string DiscountPrice { get; set; }
        public string ListPrice { get; set; }
        public string SaveInformation { get; set; }
        public IEnumerable<int> Quantities { get; set; }
    }
}
