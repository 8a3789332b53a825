using EPiServer.Core;

namespace EPiServer.Business.Commerce.Welvoria.Helpers
{
    /// <summary>
    /// Finds the pages a breadcrumb trail goes through.
    /// </summary>
    public static class BreadcrumbsFactory
    {
        /// <summary>
        /// Gets the parent of the page: for a product page, the category or brand page it is shown under.
        /// </summary>
        public static PageData GetParentPage(PageData pageData)
        {
            return DataFactory.Instance.GetPage(pageData.ParentLink);
        }

        private const string CatalogPageProviderName = "CatalogPageProvider";

        /// <summary>
        /// Whether the catalog's page provider is registered with the host.
        /// </summary>
        public static bool HavePageProvider()
        {
            return DataFactory.Instance.GetProvider(CatalogPageProviderName) is PageProviderWrapper;
        }

        /// <summary>
        /// Whether the page is a product page, served by the catalog's page provider.
        /// </summary>
        public static bool IsProductPage(PageData pageData)
        {
            return pageData.PageLink != null && pageData.PageLink.ProviderName == CatalogPageProviderName;
        }

        /// <summary>
        /// Gets the page that stands for the catalog node of a product page whose node has no page of its own: the
        /// catalog page provider's entry point; null without the provider.
        /// </summary>
        public static PageData MimicParentCatalogNodePage(PageData pageData)
        {
            var provider = DataFactory.Instance.GetProvider(CatalogPageProviderName) as PageProviderWrapper;
            if (provider == null || provider.PageProvider == null || PageReference.IsNullOrEmpty(provider.PageProvider.EntryPoint))
            {
                return null;
            }
            return DataFactory.Instance.GetPage(provider.PageProvider.EntryPoint);
        }
    }
}
