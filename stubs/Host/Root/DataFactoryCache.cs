// Stands in for the CMS host framework: the cache keys that content loading depends on.
using EPiServer.Core;

namespace EPiServer
{
    public static class DataFactoryCache
    {
        /// <summary>The key that cached data about one content item (any version) depends on.</summary>
        public static string PageCommonCacheKey(ContentReference contentLink) =>
            "EP:PageCommon:" + contentLink.ID + (contentLink.IsExternalProvider ? "__" + contentLink.ProviderName : string.Empty);
    }
}
