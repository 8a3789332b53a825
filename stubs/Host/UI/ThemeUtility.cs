// Stands in for the CMS host framework: finds files of the UI theme a page uses.
using System;
using System.Web.UI;

namespace EPiServer.UI
{
    public static class ThemeUtility
    {
        /// <summary>
        /// The URL of an image of the page's theme ("Default" when it has none), such as
        /// ~/App_Themes/Default/Images/Tools/Edit.gif for "Tools/Edit.gif".
        /// </summary>
        public static string GetImageThemeUrl(Page page, string relativePath)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }
            string theme = string.IsNullOrEmpty(page.Theme) ? "Default" : page.Theme;
            return page.ResolveUrl("~/App_Themes/" + theme + "/Images/" + relativePath);
        }
    }
}
