/*
 * Search reply in which TotalCount counts the whole match set, while Items holds only the
 * requested window.
 */
using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class CmsPageSearchResult : IMessage
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public int TotalCount { get; set; }
        public IEnumerable<CmsPageItem> Items { get; set; }
    }
}
