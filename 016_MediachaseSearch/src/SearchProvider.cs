using System.Configuration.Provider;

namespace Mediachase.Search
{
    /// <summary>
    /// The base of the search providers: a provider keeps one index per application and scope,
    /// indexes and removes documents, and answers searches. The configured provider is made and
    /// initialized by <see cref="SearchManager"/>.
    /// </summary>
    public abstract class SearchProvider : ProviderBase
    {
        /// <summary>
        /// Gets the type name of the query builder the provider turns criteria into queries with.
        /// </summary>
        public abstract string QueryBuilderType { get; }

        /// <summary>
        /// Searches the index of the application in the criteria's scope.
        /// </summary>
        public abstract ISearchResults Search(string applicationName, ISearchCriteria criteria);

        /// <summary>
        /// Adds a document to the index, or replaces the document with the same key.
        /// </summary>
        public abstract void Index(string applicationName, string scope, ISearchDocument document);

        /// <summary>
        /// Removes the documents whose field <paramref name="key"/> holds <paramref name="value"/>.
        /// </summary>
        public abstract int Remove(string applicationName, string scope, string key, string value);

        /// <summary>
        /// Removes every document of the application in the scope.
        /// </summary>
        public abstract void RemoveAll(string applicationName, string scope);

        /// <summary>
        /// Sends the pending changes of the application to the index.
        /// </summary>
        public abstract void Commit(string applicationName);

        /// <summary>
        /// Sends the pending changes of the scope and releases what the provider holds for it.
        /// </summary>
        public abstract void Close(string applicationName, string scope);
    }
}
