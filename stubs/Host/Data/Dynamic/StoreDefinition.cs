// Stands in for the CMS host framework: the layout of a dynamic data store and its version.
using System;

namespace EPiServer.Data.Dynamic
{
    /// <summary>
    /// A store starts at version 1. The in-memory store keeps whole objects, so remapping to a
    /// class changes no stored data; committing a remap raises the version.
    /// </summary>
    public class StoreDefinition
    {
        private Type _remappedType;

        internal StoreDefinition()
        {
            Version = 1;
        }

        /// <summary>Gets the version of the store's layout.</summary>
        public int Version { get; private set; }

        /// <summary>Gets the definition of the store named <paramref name="storeName"/>, or null when there is no such store.</summary>
        public static StoreDefinition Get(string storeName)
        {
            return DynamicDataStoreFactory.Find(storeName)?.Definition;
        }

        /// <summary>Maps the store to the properties of <paramref name="type"/>, kept by <see cref="CommitChanges"/>.</summary>
        public void Remap(Type type)
        {
            _remappedType = type;
        }

        /// <summary>Keeps a pending remap, raising the version.</summary>
        public void CommitChanges()
        {
            if (_remappedType != null)
            {
                _remappedType = null;
                Version++;
            }
        }
    }
}
