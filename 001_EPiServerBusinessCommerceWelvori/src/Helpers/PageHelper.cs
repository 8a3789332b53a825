/*
 * Returns the friendly URL of a page-reference property on the start page, named by the caller. It
 * falls back to the start page's own friendly link when the start page, the property, its
 * PageReference value or the resulting link is missing or empty.
 */
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Core;

namespace EPiServer.Business.Commerce.Welvoria.Helpers
{
    public static class PageHelper
    {
        /// <summary>
        /// Gets the page link value from start page.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns></returns>
        public static string GetPageLinkValueFromStartPage(string propertyName)
        {
            var startPage = DataFactory.Instance.GetPage(ContentReference.StartPage);
            if (startPage == null)
            {
                return ContentReference.StartPage.GetFriendlyPageLink();
            }

            string result = string.Empty;
            PropertyData property = startPage.Property[propertyName];

            // Only a non-null property whose value type is PageReference is used; any other
            // property type leads to the fallback.
            if (property != null && !property.IsNull &&
                property.PropertyValueType == typeof(PageReference))
            {
                var pageReference = property.Value as PageReference;
                if (pageReference != null)
                {
                    result = pageReference.GetFriendlyPageLink();
                }
            }

            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }
            else
            {
                return ContentReference.StartPage.GetFriendlyPageLink();
            }
        }
    }
}
