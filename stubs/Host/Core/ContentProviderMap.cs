// Stands in for the CMS host framework: the content providers by name.
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.ServiceLocation;

namespace EPiServer.Core
{
    /// <summary>
    /// Finds the content providers mounted in the program by name; all other content lives in the default store.
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    public class ContentProviderMap
    {
        private readonly Dictionary<string, ContentProvider> _providers = new Dictionary<string, ContentProvider>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The provider of this name; null when none is mounted.</summary>
        public ContentProvider GetProvider(string providerName)
        {
            lock (_providers)
            {
                return providerName != null && _providers.TryGetValue(providerName, out var provider) ? provider : null;
            }
        }

        /// <summary>The provider whose items hang under the content of the link (its entry point); null when none does.</summary>
        public ContentProvider GetProviderAtEntryPoint(ContentReference contentLink)
        {
            lock (_providers)
            {
                return _providers.Values.FirstOrDefault(p => p.EntryPoint != null && p.EntryPoint.CompareToIgnoreWorkID(contentLink));
            }
        }

        /// <summary>Mounts the provider under its key, in place of one mounted under the same key.</summary>
        public void AddProvider(ContentProvider provider)
        {
            lock (_providers)
            {
                _providers[provider.ProviderKey] = provider;
            }
        }

        /// <summary>Unmounts the provider of this name.</summary>
        public void RemoveProvider(string providerName)
        {
            lock (_providers)
            {
                _providers.Remove(providerName);
            }
        }
    }
}
