using System.Web.UI;

namespace EPiServer.Business.Commerce.Extensions
{
    /// <summary>
    /// Script registration for the pages and controls of the store.
    /// </summary>
    public static class PageExtensions
    {
        /// <summary>
        /// Includes the script file in the page's head scripts once under the key, however many controls ask for it.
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
