using System.Web.UI;

namespace EPiServer.Business.Commerce.Extensions
{
    /// <summary>
    /// Script registration on the storefront's pages.
    /// </summary>
    public static class PageExtensions
    {
        /// <summary>
        /// Includes a script file in the page once under its key, however many controls ask for it.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="key">The key the script is registered under.</param>
        /// <param name="url">The script's URL.</param>
        public static void RegisterClientScriptFile(this Page page, string key, string url)
        {
            page.ClientScript.RegisterClientScriptInclude(typeof(PageExtensions), key, url);
        }
    }
}
