/*
 * Gives catalog entry templates a catalog node: the region found for the template's Code, or else
 * the entry's first catalog node, and says whether that node is the region.
 */
using Mediachase.Commerce.Website.BaseControls;
using Mediachase.Commerce.Catalog.Objects;
using EPiServer.Business.Commerce.Welvoria.Helpers;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class BaseCatalogTemplate : BaseEntryTemplate
    {
        private CatalogNode _regionNode;

        public CatalogNode Node
        {
            get
            {
                // Only a found region is kept, so a null lookup runs again on the next read.
                if (_regionNode == null)
                {
                    _regionNode = new ProductHelper().GetRegion(Code);
                }
                return _regionNode ?? GetFirstCatalogNode();
            }
        }

        private CatalogNode GetFirstCatalogNode()
        {
            if (Entry != null && Entry.Nodes != null && Entry.Nodes.CatalogNode.Length > 0)
            {
                return Entry.Nodes.CatalogNode[0];
            }
            return null;
        }

        public bool IsRegion
        {
            get
            {
                // True only when a region was found, because the fallback node is never the cached
                // region.
                return Node != null && Node == _regionNode;
            }
        }

        protected override void RenderHeaders()
        {
                base.RenderHeaders();
                // Runs after the base header rendering, so the title that rendering sets is the
                // one that gets HTML-encoded.
                Page.Title = Page.Title.ToHtmlEncoded();
        }        
    }
}
