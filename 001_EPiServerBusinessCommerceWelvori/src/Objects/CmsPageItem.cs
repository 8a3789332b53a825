/*
 * One page in search results as SearchPagesController fills it: title, plain-text preview, editor,
 * change date split into day, invariant short month and year, and link.
 */
namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class CmsPageItem
    {
        public string Title { get; set; }
        public string ShortDescription { get; set; }
        public string Editor { get; set; }
        public int LastUpdateDay { get; set; }
        public string LastUpdateMonth { get; set; }
        public int LastUpdateYear { get; set; }
        public string PageLink { get; set; }
    }
}
