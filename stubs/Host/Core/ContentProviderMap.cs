// Stands in for the CMS host framework: the content providers by name.
using System;
using System.Collections.Generic;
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

        /// <summary>Mounts the provider under its key, in place of one mounted under the same key.</summary>
        public void AddProvider(ContentProvider provider)
        {
            lock (_providers)
            {
                _providers[provider.ProviderKey] = provider;
            }
        }
    }
}
