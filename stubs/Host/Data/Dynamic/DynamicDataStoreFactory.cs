// Stands in for the CMS host framework: finds and creates the dynamic data stores, which live in this process's memory.
using System;
using System.Collections.Concurrent;
using EPiServer.ServiceLocation;

namespace EPiServer.Data.Dynamic
{
    /// <summary>
    /// One store per class, named after its full name. The stores are shared by every factory
    /// instance of the process and are lost when it ends.
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    public class DynamicDataStoreFactory
    {
        private static readonly ConcurrentDictionary<string, DynamicDataStore> Stores = new ConcurrentDictionary<string, DynamicDataStore>();

        /// <summary>Gets the factory for code that does not have one injected.</summary>
        public static DynamicDataStoreFactory Instance { get; } = new DynamicDataStoreFactory();

        /// <summary>Gets the store named <paramref name="storeName"/>, or null when it has not been created.</summary>
        internal static DynamicDataStore Find(string storeName)
        {
            DynamicDataStore store;
            return Stores.TryGetValue(storeName, out store) ? store : null;
        }

        /// <summary>Gets the store of <paramref name="storeType"/>, or null when it has not been created.</summary>
        public DynamicDataStore GetStore(Type storeType)
        {
            DynamicDataStore store;
            return Stores.TryGetValue(storeType.FullName, out store) ? store : null;
        }

        /// <summary>Creates the store of <paramref name="storeType"/>; throws when it exists.</summary>
        public DynamicDataStore CreateStore(Type storeType)
        {
            var store = new DynamicDataStore(storeType.FullName);
            if (!Stores.TryAdd(storeType.FullName, store))
            {
                throw new InvalidOperationException("The store " + storeType.FullName + " already exists.");
            }
            return store;
        }

        /// <summary>Gets the store of <paramref name="storeType"/>, creating it when missing.</summary>
        public DynamicDataStore GetOrCreateStore(Type storeType)
        {
            return Stores.GetOrAdd(storeType.FullName, name => new DynamicDataStore(name));
        }
    }
}
