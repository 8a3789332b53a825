// Stands in for the CMS host framework: the MIME type of a file name, as the web server maps it.
namespace EPiServer.Web
{
    public static class MimeMapping
    {
        /// <summary>Gets the MIME type for the extension of <paramref name="fileName"/>.</summary>
        public static string GetMimeMapping(string fileName) => System.Web.MimeMapping.GetMimeMapping(fileName);
    }
}
