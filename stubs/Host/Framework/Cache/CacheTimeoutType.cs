// Stands in for the CMS host framework: how a cache timeout is counted.
namespace EPiServer.Framework.Cache
{
    public enum CacheTimeoutType
    {
        /// <summary>Left to the cache, which counts it from insertion.</summary>
        Undefined,
        /// <summary>Counted from the last read.</summary>
        Sliding,
        /// <summary>Counted from insertion.</summary>
        Absolute
    }
}
