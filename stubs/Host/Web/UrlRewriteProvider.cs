// Stands in for the CMS host framework: turns internal page URLs into friendly ones.
using System.Text;
using EPiServer.Core;
using EPiServer.Web.Routing;

namespace EPiServer.Web
{
    /// <summary>
    /// Rewrites the URL of a page (given, or named by the "id" query parameter) to the friendly URL made
    /// of its URL segments; other query parameters are kept.
    /// </summary>
    public class UrlRewriteProvider
    {
        /// <summary>Friendly URLs are always on in this host.</summary>
        public static bool IsFurlEnabled => true;

        /// <summary>Rewrites <paramref name="url"/> in place; false when it names no content that has a URL.</summary>
        public virtual bool ConvertToExternal(UrlBuilder url, object internalObject, Encoding toEncoding)
        {
            var contentLink = internalObject as ContentReference;
            if (ContentReference.IsNullOrEmpty(contentLink) && !ContentReference.TryParse(url.QueryCollection["id"], out contentLink))
            {
                return false;
            }
            var external = new UrlResolver(DataFactory.Instance).GetUrl(contentLink, null, null);
            if (external == null)
            {
                return false;
            }
            url.Path = external;
            url.QueryCollection.Remove("id");
            return true;
        }
    }
}
