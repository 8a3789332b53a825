// Stands in for the CMS host framework: the language content is shown in for the current request or thread.
using System;
using System.Globalization;
using System.Linq;
using System.Web;

namespace EPiServer.Globalization
{
    public static class ContentLanguage
    {
        private static readonly object ItemsKey = new object();

        [ThreadStatic]
        private static CultureInfo _threadCulture;

        /// <summary>
        /// Gets or sets the preferred content language of the current HTTP request (or thread
        /// outside one); until set it is the site's language (its first enabled language) in a
        /// request, and the current UI culture outside one.
        /// </summary>
        public static CultureInfo PreferredCulture
        {
            get
            {
                var httpContext = HttpContext.Current;
                if (httpContext == null)
                {
                    return _threadCulture ?? CultureInfo.CurrentUICulture;
                }
                var culture = httpContext.Items[ItemsKey] as CultureInfo;
                if (culture == null)
                {
                    var language = new EPiServer.DataAbstraction.LanguageBranchRepository().ListEnabled().FirstOrDefault();
                    culture = language != null ? CultureInfo.GetCultureInfo(language.LanguageID) : CultureInfo.CurrentUICulture;
                }
                return culture;
            }
            set
            {
                var httpContext = HttpContext.Current;
                if (httpContext != null)
                {
                    httpContext.Items[ItemsKey] = value;
                }
                else
                {
                    _threadCulture = value;
                }
            }
        }
    }
}
