using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Linq;
using EPiServer.ServiceLocation;

namespace Mediachase.Search
{
    /// <summary>
    /// Searches and updates the index of one application through the configured search provider
    /// (<see cref="SearchOptions"/>).
    /// </summary>
    public class SearchManager
    {
        private static readonly Dictionary<string, SearchProvider> Providers = new Dictionary<string, SearchProvider>();
        private readonly string _applicationName;
        private readonly SearchOptions _options;

        public SearchManager(string applicationName)
            : this(applicationName, ServiceLocator.Current.GetInstance<SearchOptions>())
        {
        }

        public SearchManager(string applicationName, SearchOptions options)
        {
            _applicationName = applicationName;
            _options = options;
        }

        /// <summary>
        /// Gets the configured provider, made and initialized once for each configuration.
        /// </summary>
        public SearchProvider Provider
        {
            get
            {
                string name = _options.DefaultSearchProvider;
                Dictionary<string, string> settings;
                if (string.IsNullOrEmpty(name) || _options.SearchProviders == null || !_options.SearchProviders.TryGetValue(name, out settings))
                {
                    throw new ProviderException(string.Format("The search provider \"{0}\" is not configured.", name));
                }

                string key = name + "|" + string.Join("|", settings.OrderBy(s => s.Key, StringComparer.Ordinal).Select(s => s.Key + "=" + s.Value));
                lock (Providers)
                {
                    SearchProvider provider;
                    if (!Providers.TryGetValue(key, out provider))
                    {
                        var config = new NameValueCollection();
                        foreach (var setting in settings.Where(s => !string.Equals(s.Key, "type", StringComparison.OrdinalIgnoreCase)))
                        {
                            config[setting.Key] = setting.Value;
                        }

                        string typeName = settings.FirstOrDefault(s => string.Equals(s.Key, "type", StringComparison.OrdinalIgnoreCase)).Value;
                        Type type = Type.GetType(typeName, true);
                        provider = (SearchProvider)Activator.CreateInstance(type);
                        provider.Initialize(name, config);
                        Providers.Add(key, provider);
                    }

                    return provider;
                }
            }
        }

        /// <summary>
        /// Searches the application's index.
        /// </summary>
        public ISearchResults Search(ISearchCriteria criteria)
        {
            return Provider.Search(_applicationName, criteria);
        }

        /// <summary>
        /// Adds a document to the scope's index, or replaces the one with the same key.
        /// </summary>
        public void Index(string scope, ISearchDocument document)
        {
            Provider.Index(_applicationName, scope, document);
        }

        /// <summary>
        /// Removes the documents whose field holds the value.
        /// </summary>
        public int Remove(string scope, string key, string value)
        {
            return Provider.Remove(_applicationName, scope, key, value);
        }

        /// <summary>
        /// Removes every document of the scope.
        /// </summary>
        public void RemoveAll(string scope)
        {
            Provider.RemoveAll(_applicationName, scope);
        }

        /// <summary>
        /// Sends the pending changes to the index.
        /// </summary>
        public void Commit()
        {
            Provider.Commit(_applicationName);
        }
    }
}
