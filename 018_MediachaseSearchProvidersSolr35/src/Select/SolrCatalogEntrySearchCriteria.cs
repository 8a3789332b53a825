using Mediachase.Commerce;
using Mediachase.Search.Extensions;

namespace Mediachase.Search.Providers.Solr35.Select
{
    /// <summary>
    /// Solr specific implementation of the SearchCriteria to be used for searching in catalogs
    /// </summary>
    internal class SolrCatalogEntrySearchCriteria : ISearchCriteria
    {
        /// <summary>
        /// The Base CatalogEntrySearchCriteria this object holds.
        /// </summary>
        public CatalogEntrySearchCriteria BaseCriteria { get; private set; }

        /// <summary>
        /// Disable End and start date filter 
        /// </summary>
        public bool DisableDateFilter { get; private set; }


        public SolrCatalogEntrySearchCriteria(CatalogEntrySearchCriteria criteria, bool disableDateFilter)
        {
            // Every member passes through to this base criteria, so setting a property here
            // changes the wrapped object. The criteria must not be null.
            BaseCriteria = criteria;
            // When this is true, the query builder leaves out both the start-date or pre-order
            // clause and the end-date clause.
            DisableDateFilter = disableDateFilter;
        }

        #region ISearchCriteria Members

        /// <summary>
        /// Gets the filters that should be returned with the search results.
        /// </summary>
        /// <value></value>
        public SearchFilter[] Filters
        {
            get { return BaseCriteria.Filters; }
        }

        /// <inheritdoc />
        public ISearchFilterValue[] ActiveFilterValues { get { return BaseCriteria.ActiveFilterValues; } }

        /// <inheritdoc />
        public string[] ActiveFilterFields { get { return BaseCriteria.ActiveFilterFields; } }

        /// <inheritdoc />
        public string Scope { get { return BaseCriteria.Scope; } }

        public string KeyField { get { return BaseCriteria.KeyField; } }

        public string CacheKey { get { return BaseCriteria.CacheKey; } }


        /// <summary>
        /// Sets sort fields to search by. If empty or missing will be sorted using the default index configuration.
        /// </summary>
        /// <value>The search sort.</value>
        public SearchSort Sort
        {
            get { return BaseCriteria.Sort; }
            set { BaseCriteria.Sort = value; }
        }

        /// <summary>
        /// Gets or sets the locale of the data to search for.
        /// </summary>
        /// <value>The locale.</value>
        public string Locale
        {
            get { return BaseCriteria.Locale; }
            set { BaseCriteria.Locale = value; }
        }

        /// <summary>
        /// Gets or sets the currency of the data to search for.
        /// </summary>
        /// <value>The currency.</value>
        public Currency Currency
        {
            get { return BaseCriteria.Currency; }
            set { BaseCriteria.Currency = value; }
        }

        /// <summary>
        /// Gets or sets the market Id of the data to search for.
        /// </summary>
        /// <value>The market Id.</value>
        public MarketId MarketId
        {
            get { return BaseCriteria.MarketId; }
            set { BaseCriteria.MarketId = value; }
        }

        /// <summary>
        /// Gets or sets a record number to start enumerating results.
        /// </summary>
        /// <value>The starting record.</value>
        public int StartingRecord
        {
            get { return BaseCriteria.StartingRecord; }
            set { BaseCriteria.StartingRecord = value; }
        }

        /// <summary>
        /// Gets or sets the number of records to retrieve after and including <see cref="P:Mediachase.Search.ISearchCriteria.StartingRecord"/>.
        /// </summary>
        /// <value>The records to retrieve.</value>
        public int RecordsToRetrieve
        {
            get { return BaseCriteria.RecordsToRetrieve; }
            set { BaseCriteria.RecordsToRetrieve = value; }
        }

        /// <summary>
        /// Adds the specified filter to the <see cref="P:Mediachase.Search.ISearchCriteria.Filters"/> collection
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <inheritdoc />
        public void Add(SearchFilter filter)
        {
            BaseCriteria.Add(filter);
        }

        /// <summary>
        /// Adds the specified value to the specified field within the <see cref="P:Mediachase.Search.ISearchCriteria.Filters"/> collection
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        /// <inheritdoc />
        public void Add(string field, ISearchFilterValue value)
        {
            BaseCriteria.Add(field, value);
        }



        /// <summary>
        /// For filter scenario if set to true will ignore language on what shows up in the filter
        /// </summary>
        public virtual bool IgnoreFilterOnLanguage
        {
            get { return BaseCriteria.IgnoreFilterOnLanguage; }
            set { BaseCriteria.IgnoreFilterOnLanguage = value; }
        }

        /// <summary>
        /// Sets if search should include inactive items
        /// </summary>
        public virtual bool IncludeInactive
        {
            get { return BaseCriteria.IncludeInactive; }
            set { BaseCriteria.IncludeInactive = value; }
        }


        #endregion

    }
}
