using Mediachase.Commerce;

namespace Mediachase.Search
{
    /// <summary>
    /// What to search for: the scope (the index) to search, the selected filter values, the
    /// filters to count facets for, sorting, paging, language, currency and market.
    /// </summary>
    public interface ISearchCriteria
    {
        /// <summary>
        /// Gets the filters whose facets are counted and returned with the results.
        /// </summary>
        SearchFilter[] Filters { get; }

        /// <summary>
        /// Gets the filter values selected by the user.
        /// </summary>
        ISearchFilterValue[] ActiveFilterValues { get; }

        /// <summary>
        /// Gets the fields that selected filter values belong to.
        /// </summary>
        string[] ActiveFilterFields { get; }

        /// <summary>
        /// Gets the scope: the index searched.
        /// </summary>
        string Scope { get; }

        /// <summary>
        /// Gets the name of the field that holds each document's key.
        /// </summary>
        string KeyField { get; }

        /// <summary>
        /// Gets a key that differs for every different search.
        /// </summary>
        string CacheKey { get; }

        SearchSort Sort { get; set; }

        string Locale { get; set; }

        Currency Currency { get; set; }

        MarketId MarketId { get; set; }

        int StartingRecord { get; set; }

        int RecordsToRetrieve { get; set; }

        /// <summary>
        /// Adds a filter whose facets are counted.
        /// </summary>
        void Add(SearchFilter filter);

        /// <summary>
        /// Selects a filter value of a field.
        /// </summary>
        void Add(string field, ISearchFilterValue value);

        bool IgnoreFilterOnLanguage { get; set; }

        bool IncludeInactive { get; set; }
    }
}
