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
    }
}
