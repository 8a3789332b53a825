// Stands in for the CMS host framework: gives the URL of content from the URL segments of its ancestors.
using System.Collections.Generic;
using System.Linq;
using EPiServer.Core;
using EPiServer.ServiceLocation;

namespace EPiServer.Web.Routing
{
    /// <summary>
    /// The URL of an item is made of its URL segment and those of its ancestors: below the start page
    /// for pages of the site, below "globalassets" for items in the global assets folder, and below
    /// the root otherwise. Pages end in '/'. Content that does not exist has no URL (null).
    /// </summary>
    [ServiceConfiguration(ServiceType = typeof(IUrlResolver), Lifecycle = ServiceInstanceScope.Singleton)]
    public class UrlResolver : IUrlResolver
    {
        private readonly IContentLoader _contentLoader;

        public UrlResolver(IContentLoader contentLoader)
        {
            _contentLoader = contentLoader;
        }

        public virtual string GetUrl(ContentReference contentLink, string language, VirtualPathArguments virtualPathArguments)
        {
            var content = _contentLoader.GetItems(new[] { contentLink }, new LoaderOptions()).FirstOrDefault();
            if (content == null)
            {
                return null;
            }
            var segments = new List<string>();
            var isPage = content is PageData;
            for (var item = content; item != null; item = _contentLoader.GetItems(new[] { item.ParentLink }, new LoaderOptions()).FirstOrDefault())
            {
                if (item.ContentLink.CompareToIgnoreWorkID(ContentReference.StartPage) || item.ContentLink.CompareToIgnoreWorkID(ContentReference.RootPage))
                {
                    break;
                }
                if (item.ContentLink.CompareToIgnoreWorkID(SiteDefinition.Current.GlobalAssetsRoot))
                {
                    segments.Add("globalassets");
                    break;
                }
                segments.Add((item as PageData)?.URLSegment ?? UrlSegmentGenerator.CreateSegment(item.Name));
            }
            segments.Reverse();
            var url = "~/" + string.Join("/", segments) + (isPage && segments.Count > 0 ? "/" : string.Empty);
            if (!string.IsNullOrEmpty(language) && isPage)
            {
                url = UriSupport.AddQueryString(url, "epslanguage", language);
            }
            return virtualPathArguments != null && virtualPathArguments.ForceAbsolute
                ? UriSupport.AbsoluteUrlBySettings(url)
                : UriSupport.ResolveUrlBySettings(url);
        }
    }
}
