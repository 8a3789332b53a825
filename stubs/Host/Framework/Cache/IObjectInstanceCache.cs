// Stands in for the CMS host framework: the in-memory object cache of the program.
namespace EPiServer.Framework.Cache
{
    public interface IObjectInstanceCache
    {
        /// <summary>Gets the value stored under <paramref name="key"/>, or null.</summary>
        object Get(string key);

        /// <summary>Stores <paramref name="value"/> under <paramref name="key"/>; a null policy keeps it until removed.</summary>
        void Insert(string key, object value, CacheEvictionPolicy evictionPolicy);

        /// <summary>Removes the value under <paramref name="key"/> and everything that depends on the key.</summary>
        void Remove(string key);
    }
}
