// Stands in for the CMS host framework: the object cache that also tells other servers of removals.
namespace EPiServer.Framework.Cache
{
    public interface ISynchronizedObjectInstanceCache : IObjectInstanceCache
    {
        /// <summary>Removes the key in this process only.</summary>
        void RemoveLocal(string key);

        /// <summary>Tells the other servers to remove the key; this process keeps it.</summary>
        void RemoveRemote(string key);
    }
}
