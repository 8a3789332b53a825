/*
 * Turns a set of facet filter definitions into the field facets and range queries sent to Solr,
 * then folds the counts Solr returns back into facet groups. The constructor sorts each filter
 * into one of two paths: simple-value filters become FieldRequests keyed by lowercased field name,
 * and range or price-range filters become one QueryRequestGroup plus one QueryRequest per range,
 * keyed by the range's rendered query text. FacetFields and FacetQueries expose those keys so the
 * request can be built. After the search, BuildResponse matches field and query counts to the
 * stored requests and adds Facet objects to each request's ResultGroup. Because that group is kept
 * on the request, a second BuildResponse on the same instance adds facets to the groups already
 * built.
 */
using Mediachase.Commerce;
using Mediachase.Search.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Mediachase.Search.Providers.Solr35.Select
{
    // Documentation for Solr facet parameters: http://wiki.apache.org/solr/SimpleFacetParameters

    internal class FacetManager : IFacetManager
    {
        /// <summary>
        /// Field requests grouped by lowercased field name; several filters on the same field share
        /// one key, and each still gets its own result group.
        /// </summary>
        private Dictionary<string, List<FieldRequest>> fieldRequestMap;
        /// <summary>
        /// Range requests grouped by the query text that RangeQuery.ToString produces, the same
        /// text FacetQueries exposes.
        /// </summary>
        private Dictionary<string, List<QueryRequest>> queryRequestMap;
        /// <summary>
        /// Range groups kept in filter order, so BuildQueryResponse returns them in that order and
        /// skips those that received no counts.
        /// </summary>
        private List<QueryRequestGroup> queryRequestGroups;

        /// <summary>
        /// Appends to the list for the request's field and creates the list on first use, so a
        /// second filter on the same field is kept rather than rejected.
        /// </summary>
        private void AddRequest(FieldRequest fieldRequest)
        {
            List<FieldRequest> requestList;
            if (fieldRequestMap.TryGetValue(fieldRequest.Field, out requestList))
            {
                requestList.Add(fieldRequest);
            }
            else
            {
                requestList = new List<FieldRequest>();
                requestList.Add(fieldRequest);
                fieldRequestMap.Add(fieldRequest.Field, requestList);
            }
        }

        /// <summary>
        /// Same scheme as the field overload: two ranges that render to identical query text share
        /// one list.
        /// </summary>
        private void AddRequest(QueryRequest queryRequest)
        {
            List<QueryRequest> requestList;
            if (queryRequestMap.TryGetValue(queryRequest.Query, out requestList))
            {
                requestList.Add(queryRequest);
            }
            else
            {
                requestList = new List<QueryRequest>();
                requestList.Add(queryRequest);
                queryRequestMap.Add(queryRequest.Query, requestList);
            }
        }

        /// <summary>
        /// One field facet count read from the Solr response; BuildFieldResponse casts each
        /// incoming count to this type.
        /// </summary>
        public class FieldResponse : IFacetFieldResponse
        {
            public string Field { get; private set; }
            public string Value { get; private set; }
            public int Count { get; private set; }

            public FieldResponse(string field, string value, int count)
            {
                this.Field = field;
                this.Value = value;
                this.Count = count;
            }
        }

        /// <summary>
        /// One facet query count read from the Solr response; BuildQueryResponse casts each
        /// incoming count to this type.
        /// </summary>
        public class QueryResponse : IFacetQueryResponse
        {
            public string Query { get; private set; }
            public int Count { get; private set; }

            public QueryResponse(string query, int count)
            {
                this.Query = query;
                this.Count = count;
            }
        }

        /// <summary>
        /// One simple-value facet filter, matched against Solr's returned values without regard to
        /// case.
        /// </summary>
        private class FieldRequest
        {
            public string Field { get; private set; }
            public SearchFilter Filter { get; private set; }
            public Dictionary<string, SimpleValue> ValueMap { get; private set; }
            /// <summary>
            /// Stays null until BuildFieldResponse sees the first count for this field, so a filter
            /// with no counts produces no group.
            /// </summary>
            public FacetGroup ResultGroup { get; set; }

            public FieldRequest(SearchFilter filter)
            {
                Field = filter.@field.ToLowerInvariant();
                Filter = filter;
                // Keys are lowercased values, so ToDictionary throws if two configured values
                // differ only in case.
                ValueMap = filter.Values.SimpleValue.ToDictionary(sv => sv.value.ToLowerInvariant());
            }
        }

        /// <summary>
        /// Shared parent of every range from one filter, so all their facets end up in a single
        /// group.
        /// </summary>
        private class QueryRequestGroup
        {
            public string Field { get; private set; }
            public SearchFilter Filter { get; private set; }
            public FacetGroup ResultGroup { get; set; }

            public QueryRequestGroup(SearchFilter filter)
            {
                Field = filter.@field.ToLowerInvariant();
                Filter = filter;
            }
        }

        /// <summary>
        /// One range from a range or price-range filter, stored together with its Solr query text,
        /// its key and its descriptions.
        /// </summary>
        private class QueryRequest
        {
            public QueryRequestGroup Group { get; private set; }
            public string Query { get; private set; }
            public string Key { get; private set; }
            public Descriptions Descriptions { get; private set; }

            public QueryRequest(QueryRequestGroup group, RangeValue value)
            {
                Group = group;
                // Plain ranges query the lowercased filter field directly.
                Query = new RangeQuery(group.Field, value.lowerbound, value.upperbound, value.lowerboundincluded, value.upperboundincluded).ToString();
                Key = value.key;
                Descriptions = value.Descriptions;
            }

            public QueryRequest(QueryRequestGroup group, PriceRangeValue value, Currency currency)
            {
                Group = group;
                // The price field name is the field plus the lowercased currency code; field price
                // with currency USD gives priceusd.
                Query = new RangeQuery(string.Format("{0}{1}", group.Field, currency.CurrencyCode.ToLowerInvariant()), value.lowerbound, value.upperbound, value.lowerboundincluded, value.upperboundincluded).ToString();
                Key = value.key;
                Descriptions = value.Descriptions;
            }

            public QueryRequest(QueryRequestGroup group, PriceRangeValue value, Currency currency, MarketId marketId)
            {
                Group = group;
                // Market-specific prices add an underscore and the lowercased market id; price,
                // USD and market US give priceusd_us.
                Query = new RangeQuery(string.Format("{0}{1}_{2}", group.Field, currency.CurrencyCode.ToLowerInvariant(), marketId.Value.ToLowerInvariant()), value.lowerbound, value.upperbound, value.lowerboundincluded, value.upperboundincluded).ToString();

                Key = value.key;
                Descriptions = value.Descriptions;
            }
        }

        public IEnumerable<string> FacetFields
        {
            get { return fieldRequestMap.Keys; }
        }

        public IEnumerable<string> FacetQueries
        {
            get { return queryRequestMap.Keys; }
        }

        /// <summary>
        /// Maps each range query text to the filter's field name as given (not lowercased) and the
        /// range key; Add throws if two ranges render to the same query text.
        /// </summary>
        public Dictionary<string, KeyValuePair<string, string>> FacetQueryKeys { get; private set; }

        public FacetManager(IEnumerable<SearchFilter> facetRequests, Currency currency, MarketId marketId)
        {
            FacetQueryKeys = new Dictionary<string, KeyValuePair<string, string>>();
            fieldRequestMap = new Dictionary<string, List<FieldRequest>>();
            queryRequestMap = new Dictionary<string, List<QueryRequest>>();
            queryRequestGroups = new List<QueryRequestGroup>();

            foreach (SearchFilter filter in facetRequests)
            {
                bool isSimpleValue = filter.Values.SimpleValue != null && filter.Values.SimpleValue.Length > 0;
                bool isRangeValue = filter.Values.RangeValue != null && filter.Values.RangeValue.Length > 0;
                // Only price ranges in the current currency count, so a filter whose price ranges
                // are all in other currencies counts as having none.
                bool isPriceRangeValue = filter.Values.PriceRangeValue != null && filter.Values.PriceRangeValue.Any(prv => prv.currency.Equals(currency, StringComparison.OrdinalIgnoreCase));

                // Exactly one kind of value must be present; a filter with none, or with for
                // example both simple and range values (1 + 1 = 2), is skipped without error.
                if ((isSimpleValue ? 1 : 0) + (isRangeValue ? 1 : 0) + (isPriceRangeValue ? 1 : 0) != 1) continue;

                if (isSimpleValue)
                {
                    AddRequest(new FieldRequest(filter));
                }
                else
                {
                    // The group is registered even if no price range passes the market test below;
                    // it yields output only once a count arrives for one of its ranges.
                    var group = new QueryRequestGroup(filter);
                    queryRequestGroups.Add(group);

                    if (isRangeValue)
                    {
                        foreach (RangeValue value in filter.Values.RangeValue)
                        {
                            var query = new QueryRequest(group, value);
                            AddRequest(query);

                            FacetQueryKeys.Add(query.Query, new KeyValuePair<string, string>(filter.@field, value.key));
                        }
                    }
                    else
                    {
                        foreach (PriceRangeValue value in filter.Values.PriceRangeValue.Where(prv => string.Equals(prv.currency, currency.CurrencyCode, StringComparison.OrdinalIgnoreCase)))
                        {
                            // Add request only if price have empty market id property or if it equals to current market
                            if (string.IsNullOrEmpty(value.market) && string.IsNullOrEmpty(marketId.Value))
                            {
                                var query = new QueryRequest(group, value, currency);

                                AddRequest(query);

                                FacetQueryKeys.Add(query.Query, new KeyValuePair<string, string>(filter.@field, value.key));
                            }
                            // Add request only if price have empty market id property or if it equals to current market
                            else if (!string.IsNullOrEmpty(value.market) && string.Equals(value.market, marketId.Value, StringComparison.OrdinalIgnoreCase))
                            {
                                var query = new QueryRequest(group, value, currency, marketId);

                                AddRequest(query);

                                FacetQueryKeys.Add(query.Query, new KeyValuePair<string, string>(filter.@field, value.key));
                            }                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Field groups come first, then query groups. Both halves are iterators, so nothing is
        /// matched until the result is enumerated.
        /// </summary>
        public IEnumerable<ISearchFacetGroup> BuildResponse(IEnumerable<IFacetFieldResponse> fieldCounts, IEnumerable<IFacetQueryResponse> queryCounts, ISearchCriteria criteria, bool facetLocalizedFieldValuesOnly)
        {
            return BuildFieldResponse(fieldCounts, criteria, facetLocalizedFieldValuesOnly).Concat(BuildQueryResponse(queryCounts, criteria));
        }

        /// <summary>
        /// Builds a separate criteria object for each half carrying only the locale, so selection
        /// state comes only from what those fresh objects report.
        /// </summary>
        public IEnumerable<ISearchFacetGroup> BuildResponse(IEnumerable<IFacetFieldResponse> fieldCounts, IEnumerable<IFacetQueryResponse> queryCounts, string locale, bool facetLocalizedFieldValuesOnly)
        {
            return BuildFieldResponse(fieldCounts, new CatalogEntrySearchCriteria() { Locale = locale }, facetLocalizedFieldValuesOnly)
                .Concat(BuildQueryResponse(queryCounts, new CatalogEntrySearchCriteria() { Locale = locale }));
        }

        private IEnumerable<ISearchFacetGroup> BuildFieldResponse(IEnumerable<IFacetFieldResponse> fieldCounts, ISearchCriteria criteria, bool specifiedValuesOnly)
        {
            // Only AbstractSearchCriteria supplies active fields and selected values; with any
            // other criteria both lists stay empty and no facet is marked selected.
            var localizedCriteria = criteria as AbstractSearchCriteria;
            var activeFilterFields = new List<string>();
            var selectedFilterValues = new List<ISearchFilterValue>();

            if (localizedCriteria != null)
            {
                activeFilterFields = localizedCriteria.ActiveFilterFields.ToList();
            }

            // Counts with a null or empty value are dropped; each item is cast to FieldResponse,
            // so another IFacetFieldResponse implementation throws InvalidCastException.
            foreach (FieldResponse response in fieldCounts.Where(resp => !string.IsNullOrEmpty(resp.Value)))
            {
                if (localizedCriteria != null)
                {
                    // Selected values are reloaded for each response's own field, since responses
                    // for different fields are interleaved in one sequence.
                    selectedFilterValues = localizedCriteria.GetSelectedSearchFilterValues(response.Field).ToList();
                }

                List<FieldRequest> requestList;
                // Counts for fields that no filter asked for are ignored.
                if (!fieldRequestMap.TryGetValue(response.Field, out requestList))
                    continue;

                foreach (FieldRequest request in requestList)
                {
                    if (request.ResultGroup == null)
                    {
                        string description = SolrSearchProvider.GetLocalizedDescription(request.Filter.Descriptions, criteria.Locale);
                        request.ResultGroup = new FacetGroup(response.Field, description);
                    }

                    bool fieldIsActive = activeFilterFields.Any(x => x.Equals(request.Field));

                    SimpleValue match;
                    // Both sides are lowercased, so a configured value Red matches a Solr value
                    // red; the facet then uses the configured key and its localized description
                    // and is selected only when the field is active and a selected value has that
                    // key.
                    if (request.ValueMap.TryGetValue(response.Value.ToLowerInvariant(), out match))
                    {
                        var value = match.key;
                        var description = SolrSearchProvider.GetLocalizedDescription(match.Descriptions, criteria.Locale);
                        var result = new Facet(request.ResultGroup, value, description, response.Count, fieldIsActive && selectedFilterValues.Any(x => x.key.Equals(match.key)));
                        request.ResultGroup.Facets.Add(result);
                    }
                    else if (!specifiedValuesOnly)
                    {
                        var result = new Facet(request.ResultGroup, null, response.Value, response.Count, fieldIsActive && selectedFilterValues.Any(x => x.key.Equals(response.Value)));
                        request.ResultGroup.Facets.Add(result);
                    }
                }
            }

            // Flattens every request list and yields just the groups that received at least one
            // facet.
            foreach (var group in fieldRequestMap.Values.SelectMany(x => x))
            {
                if (group.ResultGroup != null)
                {
                    yield return group.ResultGroup;
                }
            }
        }

        private IEnumerable<ISearchFacetGroup> BuildQueryResponse(IEnumerable<IFacetQueryResponse> queryCounts, ISearchCriteria criteria)
        {
            var localizedCriteria = criteria as AbstractSearchCriteria;
            var activeFilterFields = new List<string>();
            var selectedFilterValues = new List<ISearchFilterValue>();
            
            if (localizedCriteria != null)
            {
                activeFilterFields = localizedCriteria.ActiveFilterFields.ToList();
            }

            using (IEnumerator<IFacetQueryResponse> enumerator = queryCounts.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    // Each item is cast to QueryResponse, so another IFacetQueryResponse
                    // implementation throws InvalidCastException.
                    QueryResponse response = (QueryResponse)enumerator.Current;

                    var key = FacetQueryKeys.Where(x => x.Value.Value == response.Query).FirstOrDefault();
                    // The default pair means no entry matched, and this count is ignored.
                    if (!key.Equals(default(KeyValuePair<string, KeyValuePair<string, string>>)))
                    {
                        // Every request registered under the matched query text gets a facet
                        // carrying the same count.
                        foreach (var request in queryRequestMap[key.Key])
                        {
                            if (localizedCriteria != null)
                            {
                                selectedFilterValues = localizedCriteria.GetSelectedSearchFilterValues(request.Group.Field).ToList();
                            }

                            // The group is created on the first count for any of its ranges, named
                            // with the filter's field as given rather than lowercased.
                            if (request.Group.ResultGroup == null)
                            {
                                string description = SolrSearchProvider.GetLocalizedDescription(request.Group.Filter.Descriptions, criteria.Locale);
                                request.Group.ResultGroup = new FacetGroup(request.Group.Filter.field, description);
                            }

                            var fieldIsActive = activeFilterFields.Any(x => x.Equals(request.Group.Field));

                            // The facet uses the range key and the range's own localized
                            // description.
                            var localizedDescription = SolrSearchProvider.GetLocalizedDescription(request.Descriptions, criteria.Locale);
                            var result = new Facet(request.Group.ResultGroup, request.Key, localizedDescription, response.Count, fieldIsActive && selectedFilterValues.Any(x => x.key.Equals(response.Query)));
                            request.Group.ResultGroup.Facets.Add(result);
                        }
                    }
                }
            }

            // Groups come out in filter order; groups whose ranges got no counts are left out.
            foreach (var group in queryRequestGroups)
            {
                if (group.ResultGroup != null)
                {
                    yield return group.ResultGroup;
                }
            }
        }
    }
}
