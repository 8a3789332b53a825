// Stands in for the CMS host framework: the site map provider over the content tree that the host gives ASP.NET's
// site map controls, each node keyed by its page's id.
using System.Web;
using EPiServer.Core;

namespace EPiServer.Web
{
    /// <summary>
    /// The site map of the published pages below the start page: the start page is the root node, and each node's key
    /// is its page's id, its URL the page's URL and its title the page's name.
    /// </summary>
    public class ContentTreeSiteMapProvider : StaticSiteMapProvider
    {
        private SiteMapNode _root;

        public override SiteMapNode BuildSiteMap()
        {
            lock (this)
            {
                if (_root == null && !ContentReference.IsNullOrEmpty(ContentReference.StartPage))
                {
                    Clear();
                    _root = Node(DataFactory.Instance.GetPage(new PageReference(ContentReference.StartPage)));
                    AddNode(_root);
                    AddChildren(_root);
                }
                return _root;
            }
        }

        protected override SiteMapNode GetRootNodeCore() => BuildSiteMap();

        private void AddChildren(SiteMapNode parent)
        {
            foreach (PageData page in DataFactory.Instance.GetChildren(new PageReference(int.Parse(parent.Key))))
            {
                var node = Node(page);
                AddNode(node, parent);
                AddChildren(node);
            }
        }

        private SiteMapNode Node(PageData page) => new SiteMapNode(this, page.ContentLink.ID.ToString(), page.LinkURL, page.PageName);
    }
}
