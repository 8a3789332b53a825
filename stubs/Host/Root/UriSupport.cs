// Stands in for the CMS host framework: resolves application and UI paths to URLs.
using System;
using System.Web;
using EPiServer.Web;

namespace EPiServer
{
    public static class UriSupport
    {
        /// <summary>The path of the edit and admin UI below the application root.</summary>
        private const string UIPath = "~/EPiServer/CMS/";

        /// <summary>Turns an application-relative path ("~/...") into a path from the site root; other URLs are kept.</summary>
        public static string ResolveUrlBySettings(string url)
        {
            if (string.IsNullOrEmpty(url) || !url.StartsWith("~", StringComparison.Ordinal))
            {
                return url;
            }
            var root = (HttpRuntime.AppDomainAppVirtualPath ?? "/").TrimEnd('/');
            return root + "/" + url.Substring(1).TrimStart('/');
        }

        /// <summary>Resolves a path below the UI folder.</summary>
        public static string ResolveUrlFromUIBySettings(string relativePath) =>
            ResolveUrlBySettings(UIPath + (relativePath ?? string.Empty).TrimStart('/'));

        /// <summary>
        /// Makes an absolute URL from a path: the site's URL, or the current request's, goes in front of
        /// the resolved path. Absolute URLs are kept.
        /// </summary>
        public static string AbsoluteUrlBySettings(string url)
        {
            var resolved = ResolveUrlBySettings(url ?? string.Empty);
            if (Uri.TryCreate(resolved, UriKind.Absolute, out var absolute) && !absolute.IsFile)
            {
                return absolute.AbsoluteUri;
            }
            var site = SiteDefinition.Current.SiteUrl ?? (HttpContext.Current != null ? new Uri(HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Authority)) : null);
            return site == null ? resolved : new Uri(site, resolved).AbsoluteUri;
        }

        /// <summary>Appends a query parameter to the URL; the value is taken as already encoded.</summary>
        public static string AddQueryString(string url, string parameterName, string parameterValue)
        {
            url = url ?? string.Empty;
            var hash = url.IndexOf('#');
            var fragment = hash >= 0 ? url.Substring(hash) : string.Empty;
            url = hash >= 0 ? url.Substring(0, hash) : url;
            var separator = url.IndexOf('?') < 0 ? "?" : (url.EndsWith("?") || url.EndsWith("&") ? string.Empty : "&");
            return url + separator + parameterName + "=" + parameterValue + fragment;
        }
    }
}
