/*
 * Runs product searches over the commerce catalog and returns the matching entries. The
 * node-scoped Search first checks that the node code exists, writes the node code and any mapped
 * filters into the request query string, and then builds criteria from that query string's
 * "search" keyword across every available catalog. The keyword Search collapses whitespace and
 * lets the filter helper build criteria, adding available catalogs only when the helper names
 * none. Both overloads hand their criteria to the helper's SearchEntries with a full response
 * group and a ten-minute TimeSpan, and both return _emptyEntries instead of throwing when a
 * SearchException occurs.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Web;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Extensions;
using log4net;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Catalog.Search;
using Mediachase.Search;
using Mediachase.Search.Extensions;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class SearchProductController
    {
        /// <summary>
        /// Only the keyword overload logs its SearchException; the node-scoped overload returns the
        /// empty result silently.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(typeof (SearchProductController));
        /// <summary>
        /// Every failure path returns an empty Entries, with no entries and no total.
        /// </summary>
        private static readonly Entries _emptyEntries = default(Entries);

        /// <summary>
        /// Set once by the constructor. The query string collection is the caller's own object, and
        /// the node-scoped Search changes it in place.
        /// </summary>
        private ICatalogSystem _catalogContext;
        private ISearchFilterHelper _searchFilterHelper;
        private System.Collections.Specialized.NameValueCollection _queryString;

        /// <summary>
        /// Reads HttpContext.Current.Request, so this constructor fails when no HTTP request is in
        /// progress; the other constructor lets tests supply all three dependencies.
        /// </summary>
        public SearchProductController()
            : this(CatalogContext.Current, new DefaultSearchFilterHelper(), HttpContext.Current.Request.QueryString)
        {
        }

        public SearchProductController(ICatalogSystem catalogContext, ISearchFilterHelper searchFilterHelper, System.Collections.Specialized.NameValueCollection queryString)
        {
            _catalogContext = catalogContext;
            _searchFilterHelper = searchFilterHelper;
            _queryString = queryString;
        }

        /// <summary>
        /// Returns _emptyEntries for an empty code, an unknown node, no available catalogs or a
        /// SearchException; otherwise the paged result comes from the helper.
        /// </summary>
        public virtual Entries Search(string catalogNodeCode, int startingRecord, int recordsToRetrieve, string mappedFilters)
        {
            if (string.IsNullOrEmpty(catalogNodeCode))
            {
                return _emptyEntries;
            }

            // Checked before the query string is touched, so an unknown node leaves the request's
            // query string unchanged.
            if (!CatalogNodeExists(catalogNodeCode))
            {
                return _emptyEntries;
            }

            // Runs before the keyword is read, so a "search" key in mappedFilters replaces or
            // removes the keyword used on the next line.
            _queryString.UpdateQueryString(catalogNodeCode, mappedFilters);

            CatalogEntrySearchCriteria searchCriterias = CreateSearchCriteria(_queryString == null ? null : _queryString["search"], catalogNodeCode, startingRecord, recordsToRetrieve);
            // With no available catalogs there is nothing to search, so the helper is never
            // called.
            if (searchCriterias.CatalogNames.Count == 0)
            {
                return _emptyEntries;
            }

            try
            {
                return _searchFilterHelper.SearchEntries(searchCriterias, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryFull), true,
                                                         new TimeSpan(0, 10, 0));
            }
            catch (SearchException)
            {
                return _emptyEntries;
            }
        }

        /// <summary>
        /// Example: keyword "  red   shoes " becomes "red shoes" before it reaches the helper;
        /// null, empty or blank-only input returns _emptyEntries before any trimming is done.
        /// </summary>
        public virtual Entries Search(int startingRecord, int recordsToRetrieve, string keyword)
        {
            if (string.IsNullOrEmpty(keyword))
            {
                return _emptyEntries;
            }

            // Trim and reduce multiple spaces to only one.
            string trimmedKeyword = Regex.Replace(keyword.Trim(), @"\s+", " ");

            // A null sort order is passed here, while the node-scoped overload uses
            // CatalogEntrySearchCriteria.DefaultSortOrder.
            CatalogEntrySearchCriteria searchCriteria = _searchFilterHelper.CreateSearchCriteria(trimmedKeyword, null);

            // Catalogs are added only when the helper's criteria name none, and the catalog list
            // is read from CatalogContext.Current rather than the injected catalog context.
            if (searchCriteria.CatalogNames.Count == 0)
            {
                CatalogDto cat = CatalogContext.Current.GetCatalogDto();

                if (cat.Catalog.Count > 0)
                {
                    foreach (CatalogDto.CatalogRow row in cat.Catalog)
                    {
                        if (row.IsAvailable())
                        {
                            searchCriteria.CatalogNames.Add(row.Name);
                        }
                    }
                }
            }

            // Paging is applied after the catalogs are settled and overwrites whatever the helper
            // set.
            searchCriteria.StartingRecord = startingRecord;
            searchCriteria.RecordsToRetrieve = recordsToRetrieve;

            Entries search;
            try
            {
                search = _searchFilterHelper.SearchEntries(searchCriteria, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryFull), true,
                                                                new TimeSpan(0, 10, 0));
            }
            catch (SearchException ex)
            {
                // The log message carries the normalized keyword, not the raw input.
                _log.Error(string.Format(CultureInfo.CurrentUICulture,
                                         "Error when searching products, keyword was '{0}'", trimmedKeyword), ex);

                search = _emptyEntries;
            }

            return search;
        }

        /// <summary>
        /// Asks only for a total count and bypasses the result cache, so a node that was just added
        /// or removed is seen; any total above zero counts as existing.
        /// </summary>
        private bool CatalogNodeExists(string catalogNodeCode)
        {
            CatalogSearchParameters catalogSearchParameters = new CatalogSearchParameters();
            catalogSearchParameters.CatalogNodes.Add(catalogNodeCode);

            int total = 0;
            _catalogContext.FindNodesDto(catalogSearchParameters, new CatalogSearchOptions() {CacheResults = false, ReturnTotalCount = true}, ref
                                                                                                                                total);
            return total > 0;
        }

        /// <summary>
        /// Builds criteria from the keyword with the default sort order, sets the paging values and
        /// adds the name of each catalog row that IsAvailable accepts.
        /// </summary>
        private CatalogEntrySearchCriteria CreateSearchCriteria(string keyword, string catalogNodeCode, int startingRecord, int recordsToRetrieve)
        {
            CatalogEntrySearchCriteria searchCriteria = _searchFilterHelper.CreateSearchCriteria(keyword, CatalogEntrySearchCriteria.DefaultSortOrder);

            searchCriteria.StartingRecord = startingRecord;
            searchCriteria.RecordsToRetrieve = recordsToRetrieve;

            foreach (CatalogDto.CatalogRow row in _catalogContext.GetCatalogDto().Catalog)
            {
                if (row.IsAvailable())
                {
                    searchCriteria.CatalogNames.Add(row.Name);
                }
            }

            return searchCriteria;
        }
    }
}
