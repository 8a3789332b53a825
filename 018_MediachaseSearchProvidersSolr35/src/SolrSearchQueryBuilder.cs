/*
 * Turns search criteria into an ordered list of Solr request parameters and a facet manager.
 * BuildQuery drives the flow: BuildQueryString supplies the main q clause from the locale, catalog
 * scope, active flag, date window, market exclusion and keyword conditions. BuildQuery then adds
 * an optional sort, one tagged fq filter per active filter field from BuildActiveFieldQuery, and
 * paging. The static constructor fills the shared state once, and it is only read after that: the
 * escaping regex and the invariant-format bounds used for open-ended date ranges. Values and
 * search words pass through that regex before they enter query text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.Specialized;
using Mediachase.Search.Extensions;
using Mediachase.Search.Providers.Solr35.Select;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Mediachase.Search.Providers.Solr35
{
    /// <summary>
    /// Builds a solr query
    /// </summary>
    public class SolrSearchQueryBuilder : ISearchQueryBuilder
    {
        #region declarations
        /// <summary>
        /// Matches Solr metacharacters, the &amp;&amp; and || operators, and an asterisk only when
        /// non-space text follows it. A trailing * therefore still works as a wildcard. Every match
        /// is prefixed with a backslash.
        /// </summary>
        private static readonly Regex SpecialCharacters;
        /// <summary>
        /// Bounds for open-ended date ranges, built from DateTime.MinValue and MaxValue:
        /// 0001-01-01T00:00:00Z and 9999-12-31T23:59:59Z.
        /// </summary>
        private static readonly string MinDateTimeString;
        private static readonly string MaxDateTimeString;
        #endregion

        /// <summary>
        /// The parameters are kept as a list rather than a dictionary because names repeat, for
        /// example one fq per active filter field. Insertion order is kept.
        /// </summary>
        private class SolrSearchQuery : ISolrSearchQuery
        {
            #region ISolrSearchQuery Members
            List<KeyValuePair<string, string>> _parameters;

            public IEnumerable<KeyValuePair<string, string>> Parameters
            {
                get { return this._parameters; }
            }

            /// <summary>
            /// Gets or sets the faceting component of the search query
            /// </summary>
            public IFacetManager Faceting { get; set; }
            #endregion

            #region Methods

            public void AddParameter(string name, string value)
            {
                this._parameters.Add(new KeyValuePair<string, string>(name, value));
            }

            #endregion

            #region c-tor

            public SolrSearchQuery()
            {
                this._parameters = new List<KeyValuePair<string, string>>();
            }
            #endregion
        }

        /// <summary>
        /// Escapes the value string.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static string EscapeValueString(string value)
        {
            // Backslash-escapes each metacharacter, then quotes the whole value if it contains a
            // space so it stays one term: a:b becomes a\:b, and dark blue becomes "dark blue".
            string retVal = SpecialCharacters.Replace(value, @"\$1");
            return retVal.Contains(' ')
                            ? $"\"{retVal}\""
                            : retVal;
        }

        /// <summary>
        /// Builds a solr query
        /// </summary>
        /// <param name="criteria">A solr search criteria from which to build a query</param>
        /// <returns></returns>
        public object BuildQuery(ISearchCriteria criteria)
        {
            SolrSearchQueryBuilder.SolrSearchQuery query = new SolrSearchQueryBuilder.SolrSearchQuery();

            // The main query carries every condition that is not an active-field filter.
            query.AddParameter("q", BuildQueryString(criteria));

            // add sorting parameters
            SearchSortField[] sortFields = criteria.Sort?.GetSort();

            // Criteria without a Sort, or whose sort has no fields, send no sort parameter.
            if (sortFields != null && sortFields.Any())
            {
                StringBuilder sort = new StringBuilder();
                bool firstField = true;

                foreach (SearchSortField field in sortFields)
                {
                    if (firstField)
                    {
                        firstField = false;
                    }
                    else
                    {
                        sort.Append(',');
                    }

                    // Field names are lower-cased like the names the document serializer writes.
                    // Name ascending and Price descending give name asc,price desc.
                    sort.Append(field.FieldName.ToLowerInvariant()).Append(field.IsDescending ? " desc" : " asc");
                }
                query.AddParameter("sort", sort.ToString());
            }

            // build the filter query for the active fields; the Solr wrapper's selections are those
            // of the criteria it wraps
            SolrCatalogEntrySearchCriteria wrapper = criteria as SolrCatalogEntrySearchCriteria;
            // Only criteria deriving from AbstractSearchCriteria, directly or through the Solr
            // wrapper, contribute fq parameters. Any other type yields none.
            BuildActiveFieldQuery(wrapper != null ? wrapper.BaseCriteria : criteria as AbstractSearchCriteria).ForEach(x => query.AddParameter(x.Key, x.Value));

            // paging
            if (criteria.StartingRecord != 0)
            {
                // start is sent only when paging past the first record. rows is always sent with
                // whatever RecordsToRetrieve holds.
                query.AddParameter("start", criteria.StartingRecord.ToString());
            }
            query.AddParameter("rows", criteria.RecordsToRetrieve.ToString());

            // Faceting is not turned into parameters here. The facet manager gets the filters,
            // currency and market and is stored beside the parameters.
            query.Faceting = new FacetManager(criteria.Filters, criteria.Currency, criteria.MarketId);

            return query;
        }

        /// <summary>
        /// Builds the query string.
        /// </summary>
        /// <param name="criteria">The criteria.</param>
        /// <returns></returns>
        private string BuildQueryString(ISearchCriteria criteria)
        {
            // The language clause always comes first, so q is never empty. Locale must be non-null
            // because it is lower-cased.
            List<QueryPart> queries = new List<QueryPart>
            {
                new FieldQuery(BaseCatalogIndexBuilder.FieldConstants.Language, criteria.Locale.ToLower()),
            };

            SolrCatalogEntrySearchCriteria solrCriteria = criteria as SolrCatalogEntrySearchCriteria;
            // catalogCriteria is null for criteria that are neither the wrapper nor a
            // CatalogEntrySearchCriteria, and then q holds only the language clause.
            var catalogCriteria = solrCriteria != null ? solrCriteria.BaseCriteria : criteria as CatalogEntrySearchCriteria;

            if (catalogCriteria != null)
            {
                queries.Add(new ListQuery(BaseCatalogIndexBuilder.FieldConstants.Catalog, catalogCriteria.CatalogNames));
                queries.Add(new ListQuery(BaseCatalogIndexBuilder.FieldConstants.Node, catalogCriteria.CatalogNodes));
                // Outlines lose one trailing asterisk first; see GetOutlines.
                queries.Add(new ListQuery(BaseCatalogIndexBuilder.FieldConstants.Outline, GetOutlines(catalogCriteria)));
                queries.Add(new ListQuery(BaseCatalogIndexBuilder.FieldConstants.MetaClass, catalogCriteria.SearchIndex));
                // Class types are matched in lower case, so Product becomes product.
                queries.Add(new ListQuery(BaseCatalogIndexBuilder.FieldConstants.ClassType, catalogCriteria.ClassTypes.Cast<string>().Select(s => s.ToLowerInvariant())));

                if (!criteria.IncludeInactive)
                {
                    // Unless inactive items are requested, only documents whose active flag is
                    // true match.
                    var q = new ListQuery(BaseCatalogIndexBuilder.FieldConstants.IsActive, new StringCollection { "true" });
                    queries.Add(q);
                }

                // The date window applies to every plain CatalogEntrySearchCriteria, and to a
                // wrapper unless it was built with disableDateFilter true.
                if (solrCriteria == null || !solrCriteria.DisableDateFilter)
                {
                    // Filter out valid items
                    StringBuilder sbRangeQuery = new StringBuilder();

                    // Builds ((allow-preorder equals IncludePreorderEntry AND preorder date up to
                    // StartDate) OR start date up to StartDate). An entry qualifies if its
                    // preorder flag matches and its preorder date has passed, or if it has
                    // started. Both ranges begin at MinDateTimeString.
                    sbRangeQuery.Append("(");

                    //(AllowPreorder:True AND PreorderAvailableDate_Date:[0001-01-01T00:00:00Z TO 2016-03-11T18:06:59Z])
                    sbRangeQuery.Append("(");
                    sbRangeQuery.Append(new FieldQuery(BaseCatalogIndexBuilder.FieldConstants.AllowPreorder, catalogCriteria.IncludePreorderEntry.ToString()));
                    sbRangeQuery.Append(" AND ");
                    sbRangeQuery.Append(new RangeQuery(BaseCatalogIndexBuilder.FieldConstants.PreorderAvailableDate, MinDateTimeString, catalogCriteria.StartDate.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture)));
                    sbRangeQuery.Append(")");

                    sbRangeQuery.Append(" OR ");

                    sbRangeQuery.Append(new RangeQuery(BaseCatalogIndexBuilder.FieldConstants.StartDate, MinDateTimeString, catalogCriteria.StartDate.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture)));
                    sbRangeQuery.Append(")");

                    // Added verbatim because the text is already a complete grouped expression.
                    VerbatimQuery dateFilter = new VerbatimQuery(sbRangeQuery.ToString());
                    queries.Add(dateFilter);

                    //// Create query to enddate
                    queries.Add(new RangeQuery(BaseCatalogIndexBuilder.FieldConstants.EndDate, catalogCriteria.EndDate.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture), MaxDateTimeString));
                }

                if (!string.IsNullOrEmpty(criteria.MarketId.Value))
                {
                    // The leading minus makes this a Solr exclusion: entries whose
                    // excluded-markets field lists the current market, in lower case, are dropped.
                    // The clause is skipped when the market id is empty.
                    queries.Add(new FieldQuery($"-{"_excludedcatalogentrymarkets"}", criteria.MarketId.Value.ToLowerInvariant()));
                }

                // add keyword search
                if (!string.IsNullOrEmpty(catalogCriteria.SearchPhrase))
                {
                    if (catalogCriteria.IsFuzzySearch)
                    {
                        StringBuilder builder = new StringBuilder();
                        // Empty pieces from repeated spaces are dropped. Each word is escaped and
                        // given a fuzzy suffix in invariant culture, so red shoe with similarity
                        // 0.7 becomes red~0.7 shoe~0.7.
                        foreach (string word in catalogCriteria.SearchPhrase.Split(' ').Where(s => !string.IsNullOrEmpty(s)))
                        {
                            if (builder.Length > 0)
                            {
                                builder.Append(' ');
                            }
                            builder.AppendFormat("{0}~{1}", EscapeSearchTerm(word), catalogCriteria.FuzzyMinSimilarity.ToString(CultureInfo.InvariantCulture));
                        }
                        // A phrase made only of spaces leaves the builder empty and adds no
                        // clause.
                        if (builder.Length > 0)
                        {
                            queries.Add(new VerbatimQuery(builder.ToString()));
                        }
                    }
                    else
                    {
                        // Words are escaped but not quoted, and empty pieces from repeated spaces
                        // are dropped before the words are rejoined with single spaces.
                        string phrase = string.Join(" ", catalogCriteria.SearchPhrase.Split(' ').Where(s => !string.IsNullOrEmpty(s)).Select(EscapeSearchTerm));
                        if (phrase.Length > 0)
                        {
                            queries.Add(new VerbatimQuery(phrase));
                        }
                    }
                }
            }

            StringBuilder query = new StringBuilder();
            StringBuilder parameters = new StringBuilder();

            bool firstPart = true;
            // Parts reporting no content are skipped. Each part after the first adds an opening
            // parenthesis to query, and " AND part)" to parameters; the two are then joined. Parts
            // A, B, C give ((A AND B) AND C).
            foreach (QueryPart q in queries.Where(p => p.HasContent()))
            {
                if (!firstPart)
                {
                    query.Append('(');
                    parameters.Append(" AND ");
                }

                q.AppendTo(parameters);
                if (!firstPart)
                {
                    parameters.Append(')');
                }
                else
                {
                    firstPart = false;
                }
            }

            return query.Append(parameters).ToString();
        }

        /// <summary>
        /// Produces one fq pair per active filter field, prefixed with a Solr tag local parameter
        /// named tag plus the lower-cased field, as in {!tag=tagcolor}. Null criteria give an empty
        /// list.
        /// </summary>
        private static List<KeyValuePair<string, string>> BuildActiveFieldQuery(AbstractSearchCriteria criteria)
        {
            List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();

            if (criteria == null)
            {
                return parameters;
            }

            foreach (string rawFieldName in criteria.ActiveFilterFields)
            {

                string fieldName = rawFieldName.ToLowerInvariant();

                string tagName = "{!tag=tag" + fieldName + "}";

                // Selections are looked up under the original field name, while the query text
                // uses the lower-cased name.
                List<ISearchFilterValue> filterValues = criteria.GetSelectedSearchFilterValues(rawFieldName).ToList();


                //If there is only one active filter for a certain filter field
                if (filterValues.Count == 1)
                {
                    ISearchFilterValue filterValue = filterValues.First();
                    SimpleValue val;
                    // With one selection, its type picks the clause: a simple value gives a
                    // field:value clause, and a range gives a range clause carrying its inclusive
                    // flags.
                    if ((val = filterValue as SimpleValue) != null)
                    {
                        parameters.Add(new KeyValuePair<string, string>("fq", tagName + (new FieldQuery(fieldName, val.value))));

                    }
                    else
                    {
                        RangeValue rangeValue;
                        if ((rangeValue = filterValue as RangeValue) != null)
                        {
                            parameters.Add(new KeyValuePair<string, string>("fq", tagName + new RangeQuery(fieldName, rangeValue.lowerbound, rangeValue.upperbound, rangeValue.lowerboundincluded, rangeValue.upperboundincluded)));
                        }
                        else
                        {
                            PriceRangeValue priceRangeValue;
                            // A price range whose currency differs from the criteria's, compared
                            // ignoring case, adds no fq at all, leaving the field unfiltered.
                            if ((priceRangeValue = filterValue as PriceRangeValue) != null && priceRangeValue.currency.Equals((string)criteria.Currency, StringComparison.OrdinalIgnoreCase))
                            {
                                // The price field name has the currency code (and the market, when the
                                // range has one) added in lower case, as the facet queries name it:
                                // "price", "USD" and "US" give "priceusd_us".
                                parameters.Add(new KeyValuePair<string, string>("fq", tagName + new RangeQuery(GetPriceFieldName(fieldName, priceRangeValue), priceRangeValue.lowerbound, priceRangeValue.upperbound, priceRangeValue.lowerboundincluded, priceRangeValue.upperboundincluded)));
                            }
                        }
                    }
                }
                else //If there are more than one active filter with the same filter field
                {
                    ISearchFilterValue filterValue = filterValues.First();

                    // With several selections, the first value's type decides the clause kind, and
                    // only values of that type are used. Clauses are joined with OR so any one
                    // selection matches.
                    if (filterValue is SimpleValue)
                    {
                        parameters.Add(new KeyValuePair<string, string>("fq", tagName + new MultiValueFieldQuery(fieldName, filterValues.OfType<SimpleValue>().Select(x => x.value))));
                    }
                    else if (filterValue is RangeValue)
                    {
                        var filters = filterValues.OfType<RangeValue>().Select(val => new RangeQuery(fieldName, val.lowerbound, val.upperbound, val.lowerboundincluded, val.upperboundincluded));

                        parameters.Add(new KeyValuePair<string, string>("fq", tagName + string.Join(" OR ", filters)));
                    }
                    else if (filterValue is PriceRangeValue)
                    {
                        // Price ranges in other currencies are dropped before joining.
                        var filters = filterValues.OfType<PriceRangeValue>()
                                                  .Where(x => x.currency.Equals((string)criteria.Currency, StringComparison.OrdinalIgnoreCase))
                                                  .Select(val => new RangeQuery(GetPriceFieldName(fieldName, val), val.lowerbound, val.upperbound, val.lowerboundincluded, val.upperboundincluded));

                        parameters.Add(new KeyValuePair<string, string>("fq", tagName + string.Join(" OR ", filters)));

                    }
                }
            }

            return parameters;
        }

        /// <summary>
        /// A null or empty market leaves only the currency suffix, so price with EUR gives
        /// priceeur.
        /// </summary>
        private static string GetPriceFieldName(string fieldName, PriceRangeValue value)
        {
            string name = fieldName + value.currency.ToLowerInvariant();
            return string.IsNullOrEmpty(value.market) ? name : name + "_" + value.market.ToLowerInvariant();
        }

        private static string EscapeSearchTerm(string term)
        {
            // Same escaping as EscapeValueString but without quoting, since callers split on
            // spaces first.
            return SpecialCharacters.Replace(term, @"\$1");
        }

        /// <summary>
        /// Drops one trailing asterisk from each outline, so Catalog/Node* becomes Catalog/Node;
        /// other outlines pass through unchanged.
        /// </summary>
        private StringCollection GetOutlines(CatalogEntrySearchCriteria criteria)
        {
            StringCollection outlines = new StringCollection();
            foreach (string outline in criteria.Outlines)
            {
                outlines.Add(outline.EndsWith("*") ? outline.Substring(0, outline.Length - 1) : outline);
            }

            return outlines;
        }

        static SolrSearchQueryBuilder()
        {
            // Built once as a compiled regex, since every filter value and search word goes
            // through it.
            SpecialCharacters = new Regex(
                @"([-[+!^{}()""~:;\\?]|\]|&&|\|\||\*[\s]*(?=[^\s]))",
                RegexOptions.Compiled
              );

            DateTime min = DateTime.MinValue;
            // Uses a literal Z and invariant culture, the same format as the StartDate and EndDate
            // values in BuildQueryString and the dates the document serializer writes.
            MinDateTimeString = min.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);

            DateTime max = DateTime.MaxValue;
            MaxDateTimeString = max.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
        }
    }
}
