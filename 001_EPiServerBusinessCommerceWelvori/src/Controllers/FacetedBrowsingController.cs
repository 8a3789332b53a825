/*
 * Builds faceted-browsing data for a catalog node. It refreshes the request query string with the
 * node and any mapped filters, gets facet groups from a search, and projects them and the
 * currently selected filters into FilterGroup and FilterItem results. Facet groups are cached per
 * node and per search criteria through ICatalogCache, whose default implementation forwards to the
 * static CatalogCache. The search filter helper supplies both the criteria and the search results,
 * so a search it has already run is reused rather than repeated.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Objects.FacetedBrowsing;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Website.Search;
using Mediachase.Search;
using Mediachase.Search.Extensions;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class FacetedBrowsingController
    {
        private const string CategoriesCacheKey = "search-catalog-facets";
        private NameValueCollection _queryString;
        private ISearchFilterHelper _searchFilterHelper;
        private ICatalogCache _catalogCache;

        /// <summary>
        /// Needs a live HTTP request, since it reads the query string from HttpContext.Current.
        /// </summary>
        public FacetedBrowsingController()
            : this(System.Web.HttpContext.Current.Request.QueryString, new DefaultSearchFilterHelper(), new SystemCatalogCache())
        {
        }

        public FacetedBrowsingController(NameValueCollection queryString, ISearchFilterHelper searchFilterHelper, ICatalogCache catalogCache)
        {
            _queryString = queryString;
            _searchFilterHelper = searchFilterHelper;
            _catalogCache = catalogCache;
        }

        /// <summary>
        /// Delegates to List with null mapped filters.
        /// </summary>
        public virtual FacetedBrowsingServiceResult ListAll(string catalogNodeCode, int cacheTimeout)
        {
            return List(null, catalogNodeCode, cacheTimeout);
        }

        public virtual FacetedBrowsingServiceResult List(string mappedFilters, string catalogNodeCode, int cacheTimeout)
        {
            // The query string is updated before GetFacets runs, because GetFacets reads the
            // "search" value from this same collection.
            _queryString.UpdateQueryString(catalogNodeCode, mappedFilters);
            // GetFacets runs here, but the projection into FilterGroup and FilterItem is deferred
            // LINQ, so it runs again each time the Facets sequence is enumerated.
            var facetGroups = GetFacets(_queryString, catalogNodeCode, true, cacheTimeout)
                .Select(filterGroup => new FilterGroup
                {
                    GroupName = filterGroup.Name,
                    Items = filterGroup.Facets.Select(filter => new FilterItem
                    {
                        GroupName = filter.Group.Name,
                        GroupKey = filter.Group.FieldName,
                        Name = filter.Name,
                        Key = filter.Key,
                        Count = filter.Count
                    })
                });

            // For each selected filter, the key comes from the price range value if it is set,
            // else from the range value, else from the simple value.
            var selectedFilters = _searchFilterHelper.GetSelectedFilters().Select(filter => new FilterItem
            {
                GroupName = filter.Name,
                GroupKey = filter.Filter.field,
                Name = filter.ValueName,
                Key = filter.PriceRangeValue != null ? filter.PriceRangeValue.key : (filter.RangeValue != null ? filter.RangeValue.key : filter.SimpleValue.key)
            });

            return new FacetedBrowsingServiceResult
            {
                SelectedFilters = selectedFilters,
                Facets = facetGroups,
                IsSuccess = true
            };
        }

        private class SystemCatalogCache : ICatalogCache
        {
            public string CreateCacheKey(params string[] keys)
            {
                return CatalogCache.CreateCacheKey(keys);
            }

            public object GetItem(string key)
            {
                return CatalogCache.Get(key);
            }

            public void Insert(string key, object dataToStore, TimeSpan cacheTimeSpan)
            {
                CatalogCache.Insert(key, dataToStore, cacheTimeSpan);
            }
        }

        /// <summary>
        /// Returns facet groups, from the cache when possible. The cache key joins the
        /// node-specific type key with the criteria's own cache key, so different search text or
        /// node values get separate entries.
        /// </summary>
        private ISearchFacetGroup[] GetFacets(NameValueCollection queryStrings, string nodeValue, bool cacheResults, int cacheTimeout)
        {
            // Stays empty when cacheResults is false, which skips the cache insert below.
            string cacheKey = string.Empty;

            // check based on parameters
            string search = queryStrings != null ? queryStrings["search"] : string.Empty;
            // A null query string gives an empty search phrase. The criteria built here serve both
            // as part of the cache key and as the input to a fresh search.
            CatalogEntrySearchCriteria criteria = _searchFilterHelper.CreateSearchCriteria(search, null);

            // check in cache
            if (cacheResults)
            {
                // For node "shoes" the type key is "search-catalog-facets-shoes"; an empty node
                // uses the base key alone.
                string typeKey = (string.IsNullOrEmpty(nodeValue) ? CategoriesCacheKey : CategoriesCacheKey + "-" + nodeValue);
                cacheKey = _catalogCache.CreateCacheKey(typeKey, criteria != null ? criteria.CacheKey : string.Empty);

                object cached = _catalogCache.GetItem(cacheKey);
                if (cached != null)
                {
                    // Cache hits are the ISearchFacetGroup[] stored below.
                    return (ISearchFacetGroup[])cached;
                }
            }

            // Reusing results the helper already holds avoids running a second search.
            ISearchResults existingResults = _searchFilterHelper.Results;

            ISearchFacetGroup[] result = existingResults != null ? existingResults.FacetGroups : _searchFilterHelper.SearchEntries(criteria).FacetGroups;

            if (!string.IsNullOrEmpty(cacheKey))
            {
                // cacheTimeout is in minutes: a value of 10 gives TimeSpan(0, 10, 0), which is ten
                // minutes.
                _catalogCache.Insert(cacheKey, result, new TimeSpan(0, cacheTimeout, 0));
            }

            return result;
        }
    }
}
