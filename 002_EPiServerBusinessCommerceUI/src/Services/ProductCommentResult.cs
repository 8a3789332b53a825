using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Services
{
    /// <summary>
    /// The comments on a product, and whether they could be read.
    /// </summary>
    public class ProductCommentResult
    {
        public bool IsSuccess { get; set; }

        public IEnumerable<Comment> Items { get; set; }
    }
}
