using EPiServer.Business.Commerce.Welvoria.Helpers;
using log4net;
using Lucene.Net.Search;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Website.Search;
using Mediachase.Search;
using Mediachase.Search.Extensions;
using System;
using System.Collections.Specialized;
using System.Globalization;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    internal class DefaultSearchFilterHelper : ISearchFilterHelper
    {
        /// <summary>
        /// The logger is registered under SearchReviewController, not this class.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(typeof(SearchReviewController));
        /// <summary>
        /// Gets the selected filters.
        /// </summary>
        /// <returns>SelectedFilter[]</returns>
        public SelectedFilter[] GetSelectedFilters()
        {
            return SearchFilterHelper.Current.SelectedFilters;
        }
        /// <summary>
        /// Creates the search criteria.
        /// </summary>
        /// <param name="keywords">The keywords.</param>
        /// <param name="sort">The sort.</param>
        /// <returns>CatalogEntrySearchCriteria.</returns>
        public CatalogEntrySearchCriteria CreateSearchCriteria(string keywords, SearchSort sort)
        {
            return SearchFilterHelper.Current.CreateSearchCriteria(keywords, sort);
        }
        /// <summary>
        /// Gets the outlines for node.
        /// </summary>
        /// <param name="nodeCode">The node code.</param>
        /// <returns>StringCollection.</returns>
        public StringCollection GetOutlinesForNode(string nodeCode)
        {
            return SearchFilterHelper.GetOutlinesForNode(nodeCode);
        }
        /// <summary>
        /// Gets the results.
        /// </summary>
        /// <value>The results.</value>
        public ISearchResults Results
        {
            get { return SearchFilterHelper.Current.Results; }
        }
        /// <summary>
        /// Searches the entries.
        /// </summary>
        /// <param name="criteria">The criteria.</param>
        /// <returns>ISearchResults.</returns>
        public ISearchResults SearchEntries(CatalogEntrySearchCriteria criteria)
        {
            return SearchFilterHelper.Current.SearchEntries(criteria);
        }

        /// <summary>
        /// Returns null when the query grows past Lucene's boolean clause limit, so callers must
        /// check for null.
        /// </summary>
        public Entries SearchEntries(CatalogEntrySearchCriteria criteria, CatalogEntryResponseGroup responseGroup, bool cacheResults, System.TimeSpan cacheTimeout)
        {
            try
            {
                int totalRows;
                return SearchFilterHelper.Current.SearchEntries(criteria, out totalRows, responseGroup, cacheResults, cacheTimeout, new MarketStorage().GetCurrentMarket());
            }
            catch (BooleanQuery.TooManyClausesException ex)
            {
                // A null criteria or a null SearchPhrase is guarded here.
                _log.Error(String.Format(CultureInfo.CurrentUICulture, "Error when searching products, keyword was '{0}'", (criteria == null || criteria.SearchPhrase == null) ? string.Empty : criteria.SearchPhrase.ToString()), ex);
                return default(Entries);
            }
        }
    }
}
