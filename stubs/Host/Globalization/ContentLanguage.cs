// Stands in for the CMS host framework: the language content is shown in for the current request or thread.
using System;
using System.Globalization;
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
        /// outside one); until set it is the current UI culture.
        /// </summary>
        public static CultureInfo PreferredCulture
        {
            get
            {
                var httpContext = HttpContext.Current;
                var culture = httpContext != null ? httpContext.Items[ItemsKey] as CultureInfo : _threadCulture;
                return culture ?? CultureInfo.CurrentUICulture;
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
