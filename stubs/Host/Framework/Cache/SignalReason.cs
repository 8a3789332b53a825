// Stands in for the CMS host framework: why a thread waiting on a cache load was woken.
namespace EPiServer.Framework.Cache
{
    public enum SignalReason
    {
        /// <summary>The loaded value is in the cache.</summary>
        ItemCached,
        /// <summary>The load gave null and nothing was cached.</summary>
        ItemIsNull,
        /// <summary>The load threw.</summary>
        ExceptionThrown,
        /// <summary>The wait ran out.</summary>
        Timeout
    }
}
