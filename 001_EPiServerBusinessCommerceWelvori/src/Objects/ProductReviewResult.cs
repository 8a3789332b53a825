/*
 * Reply carrying ProductReview items with a success flag, a message and the anti-forgery token
 * key; ProductReviewSearchResult extends it.
 */
using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class ProductReviewResult : IMessage, IAntiForgeryMessage
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public string TokenKey { get; set; }

        public IEnumerable<ProductReview> Items { get; set; }
    }
}
