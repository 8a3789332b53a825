/*
 * Holds a lock object created once per entry for a cache key.
 */
namespace Mediachase.Commerce.Engine.Caching;
internal class CacheEntry
{
    public CacheEntry()
    {
        Lock = new object();
    }

    public object Lock { get; }
}
