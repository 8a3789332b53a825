// Stands in for the CMS host framework: the application's run-time cache.
using System;
using System.Web;
using System.Web.Caching;

namespace EPiServer
{
    /// <summary>Reads and writes the ASP.NET run-time cache of the application.</summary>
    public static class CacheManager
    {
        public static object RuntimeCacheGet(string key) => HttpRuntime.Cache.Get(key);

        public static void RuntimeCacheInsert(string key, object value, CacheDependency dependencies, DateTime absoluteExpiration, TimeSpan slidingExpiration)
        {
            HttpRuntime.Cache.Insert(key, value, dependencies, absoluteExpiration, slidingExpiration);
        }

        public static void RuntimeCacheRemove(string key)
        {
            HttpRuntime.Cache.Remove(key);
        }
    }
}
