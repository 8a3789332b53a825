// Stands in for the CMS host framework: the application-wide services of the site.
using EPiServer.Web;

namespace EPiServer
{
    public static class Global
    {
        public static UrlRewriteProvider UrlRewriteProvider { get; } = new UrlRewriteProvider();
    }
}
