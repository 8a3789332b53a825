/*
 * Returns one page of product overviews with a success flag, a message, the total product count
 * and a catalog node message.
 */
using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class ProductOverviewResult : IMessage
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public IEnumerable<ProductOverview> Items { get; set; }
        public int ProductCount { get; set; }
        public string CatalogNodeMessage { get; set; }
    }
}
