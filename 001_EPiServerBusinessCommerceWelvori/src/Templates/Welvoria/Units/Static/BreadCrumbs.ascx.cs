namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using EPiServer.Core;
    using EPiServer.Web;
    using EPiServer.Business.Commerce.Welvoria.Helpers;

    /// <summary>
    /// Represents a breadcrumbs control for Episerver site
    /// </summary>
    public class BreadCrumbs : ControlBase
    {
        /// <summary>
        /// The name goes into both the title attribute and the link text; callers must HTML-encode
        /// it first.
        /// </summary>
        private const string _link = "<a href=\"{0}\" title='{1}'>{1}</a>";

        /// <summary>
        /// The page list rendering the bread crumbs.
        /// </summary>
        protected EPiServer.Web.WebControls.PageList EpiBreadCrumps;

        private List<PageReference> _ignoredPages;

        /// <summary>
        /// Determines whether [is container page] [the specified page].
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns>
        ///   <c>true</c> if [is container page] [the specified page]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsContainerPage(PageData page)
        {
            // A container page has no template and is not visible on the site, so it is skipped in
            // the trail but still walked through.
            return !Locate.TemplateResolver().HasPageTemplate(page) && !page.IsVisibleOnSite();
        }

        /// <summary>
        /// Determines whether the specified page link is visible.
        /// </summary>
        /// <param name="pageLink">The page link.</param>
        /// <returns>
        ///   <c>true</c> if the specified page link is visible; otherwise, <c>false</c>.
        /// </returns>
        private bool IsVisible(PageReference pageLink)
        {
            // A null or empty link counts as visible. Ignored pages match on both ID and provider
            // name, since IDs can repeat across providers.
            return PageReference.IsNullOrEmpty(pageLink) || !_ignoredPages.Any(p => pageLink.ID == p.ID && String.Equals(pageLink.ProviderName, p.ProviderName));
        }

        /// <summary>
        /// Determines whether the specified page is current page.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns>
        ///   <c>true</c> if the specified page is current page; otherwise, <c>false</c>.
        /// </returns>
        protected bool IsCurrentPage(PageData page)
        {
            // Compares ID and page type instead of the whole reference, so versions and providers
            // are ignored.
            return CurrentPage.PageLink.ID == page.PageLink.ID && CurrentPage.PageTypeID == page.PageTypeID;
        }

        /// <summary>
        /// Gets the bread crumb element.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns>The horizontal bread crumb as a HTML encoded string.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="page"/> is null.</exception>
        protected string GetElements(PageData page)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            string retValue;
            if (IsCurrentPage(page))
            {
                // The current page is rendered as plain text, not as a link, shortened to 50
                // characters.
                retValue = page.PageName.ToShorten(50, true).ToHtmlEncoded();
            }
            else
            {
                retValue = String.Format(CultureInfo.InvariantCulture, _link, page.LinkURL.ToHtmlEncoded(), page.PageName.ToShorten(50, true).ToHtmlEncoded());
            }

            return retValue;
        }

        /// <summary>
        /// Gets the page data of the parent page in the category hierarchy
        /// </summary>
        /// <param name="pageData">The current page reference</param>
        /// <returns>The page data of the parent, or null if top of the hierarchy is reached</returns>
        private PageData GetParentPageData(PageData pageData)
        {
            // Required for Virtual Root mode: check if parent is the root and if so return empty
            if (pageData == null || pageData.ParentLink == ContentReference.RootPage)
            {
                // Stopping below the root keeps the root out of the trail.
                return null;
            }

            PageData returnPage;

            // If this is not a Catalog page
            if (!PageReference.IsNullOrEmpty(pageData.PageLink) && !pageData.PageLink.IsExternalProvider && !BreadcrumbsFactory.IsProductPage(pageData))
            {
                // Ordinary CMS pages follow the page tree parent.
                returnPage = GetPage(pageData.ParentLink);

                // A parent hidden from menus ends the trail at that point, and its ancestors are
                // not shown either.
                if (returnPage != null && returnPage.VisibleInMenu)
                {
                    return returnPage;
                }

                return null;
            }

            // Catalog and product pages ask the factory for a parent, falling back to a
            // synthesized node page when no real one exists.
            returnPage = BreadcrumbsFactory.GetParentPage(pageData);

            if (returnPage == null)
            {
                returnPage = BreadcrumbsFactory.MimicParentCatalogNodePage(pageData);
            }

            if (returnPage != null && returnPage.VisibleInMenu)
            {
                return returnPage;
            }

            return null;
        }

        /// <summary>
        /// Gets the ignored pages
        /// </summary>
        /// <returns>The any list of page reference that should not be part of the bread crumbs</returns>
        private List<PageReference> GetIgnoredPages()
        {
            List<PageReference> pagesReferenceList = new List<PageReference>(); // Ignore pages
            // The root, the recycle bin, the catalog provider entry point and its direct children
            // never appear as crumbs.
            pagesReferenceList.Add(PageReference.RootPage);
            pagesReferenceList.Add(PageReference.WasteBasket);

            if (BreadcrumbsFactory.HavePageProvider())
            {
                var catalogProvider = EPiServer.DataFactory.Instance.GetProvider("CatalogPageProvider") as PageProviderWrapper;
                if (catalogProvider != null)
                {
                    var pageProviderBase = catalogProvider.PageProvider;
                    if (pageProviderBase != null)
                    {
                        pagesReferenceList.Add(pageProviderBase.EntryPoint);
                        // Only the first level under the entry point is ignored; deeper catalog
                        // nodes still show.
                        var list = EPiServer.DataFactory.Instance.GetChildren(pageProviderBase.EntryPoint).ToList();
                        list.ForEach(delegate(PageData p) { pagesReferenceList.Add(p.PageLink); });
                    }
                }
            }

            return pagesReferenceList;
        }

        /// <summary>
        /// Generates a horizontal breadcrumb.
        /// </summary>
        private void GenerateBreabCrumbs()
        {
            // Start at the current page
            PageData pd = CurrentPage;
            if (pd == null)
            {
                return;
            }

            List<PageData> parentPageList = new List<PageData>();

            // Step up the tree structure
            while (pd != null)
            {
                // Hidden pages are skipped but the walk continues upward through them.
                if (IsVisible(pd.PageLink) && !IsContainerPage(pd))
                {
                    parentPageList.Add(pd);
                }
                
                pd = GetParentPageData(pd); // Get Parent now
            }

            // Data needs to be sorted from trunk to branch
            parentPageList.Reverse();
            EpiBreadCrumps.DataSource = parentPageList;
            EpiBreadCrumps.DataBind();
        }

        /// <summary>
        /// Raises the <see cref="E:Load"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // _ignoredPages must be filled before GenerateBreabCrumbs, because IsVisible reads it.
            _ignoredPages = this.GetIgnoredPages();
            this.GenerateBreabCrumbs();
        }
    }
}
