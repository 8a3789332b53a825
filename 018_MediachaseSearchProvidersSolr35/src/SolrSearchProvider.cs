/*
 * Implements a search provider that sends queries and index changes to Solr over HTTP. Search gets
 * a query from the configured builder and encodes its parameters and facets as a form string. It
 * sends that string through SolrHttp by POST or GET, parses the reply, and stores the parsed
 * results on the Response for reuse on a 304. Index, Remove and RemoveAll queue changes in an
 * UpdateBatch for each application and scope, sending a batch once it reaches MaximumBatchSize;
 * Commit and Close send what remains. Initialize must run first, because every other member reads
 * Config.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using Mediachase.Search.Extensions;
using Mediachase.Search.Providers.Solr35.Config;
using Mediachase.Search.Providers.Solr35.Select;
using Mediachase.Search.Providers.Solr35.Update;
using Mediachase.MetaDataPlus;

namespace Mediachase.Search.Providers.Solr35
{
    /// <summary>
    /// This search provider queries a multi-tenant instance of Apache Solr for content from Mediachase Commerce. 
    /// </summary>
    /// <seealso cref="http://lucene.apache.org/solr/"/>
    public class SolrSearchProvider : SearchProvider, ISearchProviderConfigGenerator
    {
        /// <summary>
        /// Second precision with a literal T and a trailing Z.
        /// </summary>
        public const string DateTimeFormatString = "yyyy-MM-dd'T'HH:mm:ss'Z'";

        /// <summary>
        /// When cores are shared, every batch is stored under the empty-string application key, so
        /// scopes of all applications share one inner dictionary.
        /// </summary>
        private Dictionary<string, Dictionary<string, UpdateBatch>> updateBatches; // [applicationName][scope]
        /// <summary>
        /// The lock is static, so it serialises dictionary access across all provider instances,
        /// although each instance has its own dictionary.
        /// </summary>
        private static object updateBatchesLock = new object();

        /// <summary>
        /// Tries four matches in order: the exact locale, the same language, the exact default
        /// locale, then the default's language. It returns null when none match. For example,
        /// forLocale "en-GB" against "en-US" and "fr" with default "fr" fails the exact match and
        /// returns the first entry whose language matches, "en-US".
        /// </summary>
        public static string GetLocalizedDescription(Descriptions descriptions, string forLocale)
        {
            Description description = descriptions.Description.FirstOrDefault(d => d.locale.Equals(forLocale, StringComparison.OrdinalIgnoreCase));

            if (description == null)
            {
                description = descriptions.Description.FirstOrDefault(d => MatchesLanguage(d.locale, forLocale));

                if (description == null)
                {
                    description = descriptions.Description.FirstOrDefault(d => d.locale.Equals(descriptions.defaultLocale, StringComparison.OrdinalIgnoreCase));

                    if (description == null)
                    {
                        description = descriptions.Description.FirstOrDefault(d => MatchesLanguage(d.locale, descriptions.defaultLocale));
                    }
                }
            }

            if (description == null)
            {
                return null;
            }
            else
            {
                return description.Value;
            }
        }

        /// <summary>
        /// Checks whether two locale descriptors are a match on the basis of language.
        /// </summary>
        /// <param name="localeA">A culture name in the form language[-country[-variant]].</param>
        /// <param name="localeB">A culture name in the form language[-country[-variant]].</param>
        /// <returns>Whether the language part of each locale descriptor matches the other</returns>
        private static bool MatchesLanguage(string localeA, string localeB)
        {
            // Compares characters without regard to case until both strings have a '-' at the same
            // position. For example, "en-US" and "EN-gb" match on "en" and then both have '-' at
            // index 2, so the result is true.
            int minLength = localeA.Length < localeB.Length ? localeA.Length : localeB.Length;

            for (int i = 0; i < minLength; i++)
            {
                // The i > 0 guard stops a leading '-' from being treated as the end of an empty
                // language part.
                if (i > 0 && localeA[i] == '-' && localeB[i] == '-')
                {
                    return true;
                }

                if (char.ToLowerInvariant(localeA[i]) != char.ToLowerInvariant(localeB[i]))
                {
                    return false;
                }
            }

            // When one string is a prefix of the other, it matches only if the longer one
            // continues with '-'. So "en" matches "en-US" but not "eng", and two equal strings
            // without a dash such as "fr" and "fr" fall through to true.
            if (localeA.Length > minLength)
            {
                return localeA[minLength] == '-';
            }
            else if (localeB.Length > minLength)
            {
                return localeB[minLength] == '-';
            }

            return true;
        }

        public SolrSearchProvider()
        {
            this.updateBatches = new Dictionary<string, Dictionary<string, UpdateBatch>>();
        }

        #region ProviderBase

        private ProviderConfiguration Config { get; set; }

        /// <summary>
        /// Gets the type name of the configured query builder.
        /// </summary>
        public override string QueryBuilderType
        {
            get
            {
                // Returns null until Initialize has built Config.
                if (Config != null)
                    return Config.QueryBuilder.GetType().Name;
                return null;
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Config is cleared first, so an Initialize that throws leaves the provider with no
        /// configuration, not a stale one.
        /// </summary>
        public override void Initialize(string name, NameValueCollection config)
        {
            this.Config = null;

            if (config == null)
            {
                throw new ArgumentNullException("config");
            }

            if (string.IsNullOrEmpty(name))
            {
                name = "SolrSearchProvider";
            }

            base.Initialize(name, config);

            // ProviderConfiguration removes each attribute it recognises and throws on the first
            // one left over, so every attribute must be one it reads.
            this.Config = new ProviderConfiguration(name, config);
        }

        #endregion

        #region Query

        public override ISearchResults Search(string applicationName, ISearchCriteria criteria)
        {
            // Only catalog entry criteria are wrapped, and only when the date filter is disabled;
            // all other criteria pass through unchanged.
            if (this.Config.DisableDateFilter)
            {
                CatalogEntrySearchCriteria catalogEntryCriteria = criteria as CatalogEntrySearchCriteria;

                if (catalogEntryCriteria != null)
                {
                    criteria = new SolrCatalogEntrySearchCriteria(catalogEntryCriteria, this.Config.DisableDateFilter);
                }
            }                      
            
            // The builder must return an ISolrSearchQuery, or this cast throws
            // InvalidCastException.
            ISolrSearchQuery query = (ISolrSearchQuery)this.Config.QueryBuilder.BuildQuery(criteria);

            if (this.Config.ShareCores)
            {
                // "_appname" already converted to lower case via projection.
                query.AddParameter("fq", new FieldQuery("_appname", applicationName).ToString());
            }

            StringBuilder queryParams = new StringBuilder();

            // Each key and value is URL-encoded and the pairs are joined with '&', giving for
            // example "q=a+b&rows=10".
            foreach (KeyValuePair<string, string> parameter in query.Parameters)
            {
                if (queryParams.Length > 0)
                    queryParams.Append('&');
                queryParams.Append(HttpUtility.UrlEncode(parameter.Key)).Append('=').Append(HttpUtility.UrlEncode(parameter.Value));
            }

            if (query.Faceting != null)
            {
                FacetManager facetManager = query.Faceting as FacetManager;
                bool facetingUsed = false;

                foreach (string facetField in query.Faceting.FacetFields)
                {
                    facetingUsed = true;
                    // The local parameter {!ex=tag<field>} tells Solr to leave out filters tagged
                    // with that name when counting this field's facets.
                    string facetFieldPrefix = "&facet.field={!ex=tag" + facetField + "}";
                    queryParams.Append(facetFieldPrefix).Append(HttpUtility.UrlEncode(facetField));
                }

                foreach (string facetQuery in query.Faceting.FacetQueries)
                {
                    // Facet queries are sent only when Faceting is a FacetManager; with any other
                    // implementation they are skipped.
                    if (facetManager != null)
                    {
                        // If the query has no entry, FirstOrDefault gives a default pair whose
                        // inner pair has a null Key and Value. The ?. below then yields "tag" with
                        // key="" rather than throwing.
                        KeyValuePair<string, string> facetQueryKey = facetManager.FacetQueryKeys.FirstOrDefault(x => x.Key.Equals(facetQuery)).Value;
                        facetingUsed = true;
                        string facetQueryPrefix = "&facet.query={!ex=tag" + facetQueryKey.Key?.ToLowerInvariant() + " key=\"" + facetQueryKey.Value + "\"}";
                        queryParams.Append(facetQueryPrefix).Append(HttpUtility.UrlEncode(facetQuery));
                    }
                }

                if (facetingUsed)
                {
                    // facet=true is added only when at least one field or query was appended, so a
                    // query without facets asks for none.
                    queryParams.Append("&facet=true");
                }
            }

            SolrHttp.Response response;

            if (this.Config.QueryUsingPost)
            {
                // POST sends the parameters as the body to the select handler, while GET appends
                // them to the URL. Both cache under the same URL-plus-query string, so they share
                // entries.
                response = SolrHttp.Post(GetRequestUrl(applicationName, criteria.Scope, "select", null), queryParams.ToString(), "application/x-www-form-urlencoded; charset=utf-8", this.Config.ResponseCache);
            }
            else
            {
                response = SolrHttp.Get(GetRequestUrl(applicationName, criteria.Scope, "select", queryParams.ToString()), this.Config.ResponseCache);
            }

            // A Response returned from the cache on a 304 still holds the results parsed before,
            // so parsing is skipped and the same results object is returned again.
            ISearchResults searchResults = response.ProcessedObject as ISearchResults;

            if (searchResults == null)
            {
                searchResults = QueryResponseParser.Parse(criteria, query, response.Content, this.Config.FacetLocalizedFieldValuesOnly);
                response.ProcessedObject = searchResults;
            }

            return searchResults;
        }

        #endregion

        #region Update

        /// <summary>
        /// The application name goes to the batch only when cores are shared. With the default
        /// maximum of 100, the hundredth queued change triggers a post to the update handler.
        /// </summary>
        public override void Index(string applicationName, string scope, ISearchDocument document)
        {
            UpdateBatch batch = GetBatch(applicationName, scope, true);

            batch.AddOrUpdate(document, this.Config.ShareCores ? applicationName : null);

            if (batch.BatchSize >= this.Config.MaximumBatchSize)
            {
                CommitBatch(GetRequestUrl(applicationName, scope, "update", null), batch);
            }
        }

        /// <summary>
        /// Removes all documents objects in the backing store that have a value for a specified metadata key.
        /// </summary>
        /// <param name="applicationName"></param>
        /// <param name="key">The key to match.</param>
        /// <param name="value">The value whose existence will cause a document to be removed.</param>
        /// <returns>The number of objects that were removed.</returns>
        public override int Remove(string applicationName, string scope, string key, string value)
        {
            UpdateBatch batch = GetBatch(applicationName, scope, true);

            // The field name is lower-cased before the delete query is built; the value is passed
            // as given.
            string fieldQuery = new FieldQuery(key.ToLowerInvariant(), value).ToString();

            batch.DeleteByQuery(fieldQuery);

            if (batch.BatchSize >= this.Config.MaximumBatchSize)
            {
                CommitBatch(GetRequestUrl(applicationName, scope, "update", null), batch);
            }

            // Deletes are only queued here, so no count is known and the method always returns 0.
            return 0;
        }

        public override void RemoveAll(string applicationName, string scope)
        {
            UpdateBatch batch = GetBatch(applicationName, scope, true);

            // In a shared core only this application's documents are deleted; otherwise every
            // document in the application's own scope core is deleted.
            if (this.Config.ShareCores)
            {
                // "_appname" already converted to lower case via projection.
                string fieldQuery = new FieldQuery("_appname", applicationName).ToString();

                batch.DeleteByQuery(fieldQuery);
            }
            else
            {
                batch.DeleteByQuery("*:*", true);
            }

            if (batch.BatchSize >= this.Config.MaximumBatchSize)
            {
                CommitBatch(GetRequestUrl(applicationName, scope, "update", null), batch);
            }
        }

        public override void Commit(string applicationName)
        {
            // GetBatches returns a copied list, so each post runs outside the dictionary lock. The
            // emptied batches stay registered, unlike after Close.
            foreach (KeyValuePair<string, UpdateBatch> scopedBatch in GetBatches(applicationName))
            {
                string scope = scopedBatch.Key;
                string url = GetRequestUrl(applicationName, scope, "update", null);
                UpdateBatch batch = scopedBatch.Value;

                CommitBatch(url, batch);
            }
        }

        public override void Close(string applicationName, string scope)
        {
            // createIfNecessary is false, so closing a scope that never queued anything sends
            // nothing.
            UpdateBatch batch = GetBatch(applicationName, scope, false);

            if (batch != null)
            {
                string url = GetRequestUrl(applicationName, scope, "update", null);

                CommitBatch(url, batch);

                // The batch is dropped after it is sent, so a later Index for the same scope
                // starts a new one.
                RemoveBatch(applicationName, scope);
            }
        }

        /// <summary>
        /// Generates the catalog configuration. Open Solr\Cores\Catalog_17\conf\schema.xml
        /// Locate the &lt;fields&gt;...&lt;/fields&gt;  tag. Everything between these tags should save into schema.xml
        /// </summary>
        /// <param name="catalogContext"></param>
        /// <returns></returns>
        public string GenerateCatalogConfiguration(MetaDataContext catalogContext)
        {
            return SolrSchemaGenerator.GenerateCatalogConfiguration(catalogContext);
        }

        #region Helper Methods

        /// <summary>
        /// Holding batch.Lock keeps two commits of the same batch from interleaving.
        /// </summary>
        private void CommitBatch(string url, UpdateBatch batch)
        {
            lock (batch.Lock)
            {
                try
                {
                    // A null result means nothing is queued, and the post is skipped. Updates pass
                    // no cache, so they are never sent conditionally or stored.
                    string batchText = batch.GetBatch(this.Config.CommitWithin);

                    if (batchText != null)
                    {
                        SolrHttp.Post(url, batchText, "text/xml; charset=utf-8", null);
                    }
                }
                finally
                {
                    // clear batch to avoid stale data when add or delete continues
                    batch.ClearBatch();
                }
            }
        }

        /// <summary>
        /// All reads and writes of the Dictionaries happen under the lock.
        /// </summary>
        private UpdateBatch GetBatch(string applicationName, string scope, bool createIfNecessary)
        {
            Dictionary<string, UpdateBatch> applicationBatches = null;
            UpdateBatch batch = null;

            if (this.Config.ShareCores)
            {
                // Batches are stored in the shared core and are already scoped by application.
                applicationName = string.Empty;
            }

            lock (updateBatchesLock)
            {
                // When the application is missing and creation is allowed, its dictionary is
                // created holding a new batch for this scope. Without creation, TryGetValue leaves
                // applicationBatches null and the method returns null.
                if (!this.updateBatches.TryGetValue(applicationName, out applicationBatches) && createIfNecessary)
                {
                    applicationBatches = new Dictionary<string, UpdateBatch>();
                    batch = new UpdateBatch();
                    applicationBatches.Add(scope, batch);
                    this.updateBatches.Add(applicationName, applicationBatches);
                }

                // The batch == null check skips the scope lookup when the first step has just
                // created the batch.
                if (applicationBatches != null && batch == null && !applicationBatches.TryGetValue(scope, out batch) && createIfNecessary)
                {
                    batch = new UpdateBatch();
                    applicationBatches.Add(scope, batch);
                }
            }

            return batch;
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can iterate while other threads add or
        /// remove scopes.
        /// </summary>
        private IEnumerable<KeyValuePair<string, UpdateBatch>> GetBatches(string applicationName)
        {
            if (this.Config.ShareCores)
            {
                // Batches are stored in the shared core and are already scoped by application.
                applicationName = string.Empty;
            }

            List<KeyValuePair<string, UpdateBatch>> batches;

            lock (updateBatchesLock)
            {
                Dictionary<string, UpdateBatch> applicationBatches;

                if (this.updateBatches.TryGetValue(applicationName, out applicationBatches))
                {
                    batches = applicationBatches.ToList();
                }
                else
                {
                    batches = new List<KeyValuePair<string, UpdateBatch>>(0);
                }
            }

            return batches;
        }

        private void RemoveBatch(string applicationName, string scope)
        {
            if (this.Config.ShareCores)
            {
                // Batches are stored in the shared core and are already scoped by application.
                applicationName = string.Empty;
            }

            lock (updateBatchesLock)
            {
                Dictionary<string, UpdateBatch> applicationBatches;

                if (this.updateBatches.TryGetValue(applicationName, out applicationBatches))
                {
                    if (applicationBatches.Remove(scope))
                    {
                        // The application entry is dropped once it holds no scope.
                        if (applicationBatches.Count == 0)
                        {
                            this.updateBatches.Remove(applicationName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For example, with SolrServerUrl "S/", app "Shop", scope "catalog", request "select" and
        /// query "q=x", separate cores give "S/Shop.catalog/select?q=x". Shared cores give
        /// "S/catalog/select?q=x".
        /// </summary>
        private string GetRequestUrl(string applicationName, string scope, string request, string query)
        {
            StringBuilder url = new StringBuilder(this.Config.SolrServerUrl);

            if (!this.Config.ShareCores)
            {
                url.Append(applicationName).Append('.');
            }

            url.Append(scope);
            url.Append('/' + request);

            if (!string.IsNullOrEmpty(query))
            {
                url.Append('?').Append(query);
            }

            return url.ToString();
        }

        #endregion

        #endregion

        #region Nested Classes

        /// <summary>
        /// Each Take helper removes its key from the collection as it reads it, which lets the
        /// constructor detect attributes it does not know.
        /// </summary>
        private class ProviderConfiguration
        {
            public ISearchQueryBuilder QueryBuilder { get; private set; }
            public string SolrServerUrl { get; set; }
            public bool ShareCores { get; set; }
            public bool QueryUsingPost { get; set; }
            public int CommitWithin { get; set; }
            public int MaximumBatchSize { get; set; }
            public bool FacetLocalizedFieldValuesOnly { get; set; }
            public bool DisableDateFilter { get; set; }
            public SolrHttp.ResponseCache ResponseCache { get; set; }

            public ProviderConfiguration(string name, NameValueCollection config)
            {
                this.SolrServerUrl = TakeString(config, "url", true);

                // The trailing slash lets GetRequestUrl append the core name directly.
                if (!this.SolrServerUrl.EndsWith("/"))
                {
                    this.SolrServerUrl += "/";
                }

                SetQueryBuilder(config);

                // Caching is off unless enableCaching is "true"; when it is off, SolrHttp gets a
                // null cache and never sends conditional requests.
                bool enableCaching = TakeBool(config, "enableCaching", false) ?? false;
                this.ResponseCache = enableCaching ? new SolrHttp.ResponseCache() : null;

                // POST is the default; queryMethod, when present, is trimmed and must be "get" or
                // "post" in any case.
                this.QueryUsingPost = true;

                string queryMethod = TakeString(config, "queryMethod", false);

                if (queryMethod != null)
                {
                    queryMethod = queryMethod.Trim();

                    if (string.Equals(queryMethod, "get", StringComparison.OrdinalIgnoreCase))
                    {
                        this.QueryUsingPost = false;
                    }
                    else if (string.Equals(queryMethod, "post", StringComparison.OrdinalIgnoreCase))
                    {
                        this.QueryUsingPost = true;
                    }
                    else
                    {
                        throw new Exception("queryMethod attribute could not be parsed.");
                    }
                }

                // shareCores is required, so TakeBool throws when it is missing, and .Value never
                // sees null.
                this.ShareCores = TakeBool(config, "shareCores", true).Value;
                // Missing values fall back to commitWithin 10000, maximumBatchSize 100,
                // facetLocalizedFieldValuesOnly true and disableDateFilter false.
                this.CommitWithin = TakeInt(config, "commitWithin", false) ?? 10000;
                this.MaximumBatchSize = TakeInt(config, "maximumBatchSize", false) ?? 100;
                this.FacetLocalizedFieldValuesOnly = TakeBool(config, "facetLocalizedFieldValuesOnly", false) ?? true;
                this.DisableDateFilter = TakeBool(config, "disableDateFilter", false) ?? false;

                if (config.Count > 0)
                {
                    // Only the first leftover key is named in the message.
                    throw new ProviderException(string.Format("Unrecognized attribute \"{0}\" in configuration", config.GetKey(0)));
                }
            }

            /// <summary>
            /// An empty value counts as missing and comes back as null. Removing an absent key does
            /// nothing.
            /// </summary>
            private string TakeString(NameValueCollection config, string key, bool required)
            {
                string value = config[key];

                if (string.IsNullOrEmpty(value))
                {
                    if (required)
                    {
                        throw new ProviderException(string.Format("{0} is a required attribute for SolrSearchProvider.", key));
                    }

                    value = null;
                }

                config.Remove(key);

                return value;
            }

            private bool? TakeBool(NameValueCollection config, string key, bool required)
            {
                string value = config[key];
                bool? result = null;

                if (string.IsNullOrEmpty(value))
                {
                    if (required)
                    {
                        throw new ProviderException(string.Format("{0} is a required attribute for SolrSearchProvider.", key));
                    }
                }
                else
                {
                    bool parsed;

                    // bool.TryParse accepts "true" or "false" in any case, so a value such as "1"
                    // or "yes" throws.
                    if (!bool.TryParse(value, out parsed))
                    {
                        throw new ProviderException(string.Format("{0} attribute could not be parsed.", key));
                    }

                    result = parsed;
                }

                config.Remove(key);

                return result;
            }

            private int? TakeInt(NameValueCollection config, string key, bool required)
            {
                string value = config[key];
                int? result = null;

                if (string.IsNullOrEmpty(value))
                {
                    if (required)
                    {
                        throw new ProviderException(string.Format("{0} is a required attribute for SolrSearchProvider.", key));
                    }
                }
                else
                {
                    int parsed;

                    // A value such as "1.5" or one beyond the Int32 range fails to parse and
                    // throws.
                    if (!int.TryParse(value, out parsed))
                    {
                        throw new ProviderException(string.Format("{0} attribute could not be parsed.", key));
                    }

                    result = parsed;
                }

                config.Remove(key);

                return result;
            }

            private void SetQueryBuilder(NameValueCollection config)
            {
                string typeName = TakeString(config, "queryBuilderType", true);
                Type queryBuilderType;
                object queryBuilder;

                try
                {
                    // Type.GetType returns null for a name it cannot resolve. The null then fails
                    // in CreateInstance, so an unknown type name is reported as "could not be
                    // instantiated".
                    queryBuilderType = Type.GetType(typeName);
                }
                catch (Exception ex)
                {
                    throw new ProviderException("The query builder type could not be loaded.", ex);
                }

                try
                {
                    // The type needs a public parameterless constructor.
                    queryBuilder = Activator.CreateInstance(queryBuilderType);
                }
                catch (Exception ex)
                {
                    throw new ProviderException("The query builder could not be instantiated.", ex);
                }

                // An instance of the wrong type gives null here and is rejected below.
                this.QueryBuilder = queryBuilder as ISearchQueryBuilder;

                if (this.QueryBuilder == null)
                {
                    throw new ProviderException("The query builder type does not implement ISearchQueryBuilder.");
                }
            }
        }

        #endregion
    }
}
