/*
 * Combined search reply: separate counts for products, reviews and CMS pages beside an overall
 * TotalCount, plus the mixed SearchAllResultItem list.
 */
using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class SearchAllResult : IMessage
    {
        public int TotalCount { get; set; }
        public int ProductCount { get; set; }
        public int ReviewCount { get; set; }
        public int CmsPagesCount { get; set; }
        public bool IsSuccess { get; set; }
        public IEnumerable<SearchAllResultItem> SearchAllItems { get; set; }
        public string Message { get; set; }
    }
}
