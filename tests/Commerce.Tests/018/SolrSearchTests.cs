using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using EPiServer.Framework.Initialization;
using Mediachase.Search;
using Mediachase.Search.Extensions;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace Commerce.Tests.Part018
{
    /// <summary>
    /// Indexes catalog entry documents and searches them through <see cref="SearchManager"/> and the
    /// Solr 3.5 provider the search options name, against the Solr stand-in (stubs/Solr) on port
    /// 8983, or SOLR_PORT.
    /// </summary>
    [Collection("ServiceLocator")]
    public class SolrSearchTests
    {
        internal const string Scope = "catalogentry";

        internal static string SolrUrl
        {
            get { return "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("SOLR_PORT") ?? "8983") + "/solr/"; }
        }

        /// <summary>
        /// Starts the host with search options that name the Solr 3.5 provider, as a site's settings do.
        /// </summary>
        internal static InitializationEngine StartWithSolr35()
        {
            return StartWith("Mediachase.Search.Providers.Solr35.SolrSearchProvider, Mediachase.Search.Providers.Solr35",
                "Mediachase.Search.Providers.Solr35.SolrSearchQueryBuilder, Mediachase.Search.Providers.Solr35");
        }

        internal static InitializationEngine StartWith(string providerType, string queryBuilderType, string url = null, params string[] settings)
        {
            var values = new Dictionary<string, string>
            {
                { "Commerce:SearchOptions:DefaultSearchProvider", "SolrSearchProvider" },
                { "Commerce:SearchOptions:SearchProviders:SolrSearchProvider:type", providerType },
                { "Commerce:SearchOptions:SearchProviders:SolrSearchProvider:url", url ?? SolrUrl },
                { "Commerce:SearchOptions:SearchProviders:SolrSearchProvider:queryBuilderType", queryBuilderType },
                { "Commerce:SearchOptions:SearchProviders:SolrSearchProvider:shareCores", "false" },
            };
            for (int i = 0; i < settings.Length; i += 2)
            {
                values["Commerce:SearchOptions:SearchProviders:SolrSearchProvider:" + settings[i]] = settings[i + 1];
            }

            var configuration = new ConfigurationBuilder().AddInMemoryCollection(values).Build();
            var engine = new InitializationEngine(new[] { typeof(SearchManager).Assembly }, HostType.Service, configuration);
            engine.Initialize();
            return engine;
        }

        internal static SearchDocument Entry(int id, string name, string color, double price, int startYear = 2020)
        {
            var document = new SearchDocument();
            document.Add(new SearchField("id", id.ToString()));
            document.Add(new SearchField(BaseCatalogIndexBuilder.FieldConstants.Id, id));
            document.Add(new SearchField("name", name));
            document.Add(new SearchField("code", "CODE-" + id));
            document.Add(new SearchField("color", color));
            document.Add(new SearchField("priceusd_us", price));
            document.Add(new SearchField(BaseCatalogIndexBuilder.FieldConstants.Language, "en-us"));
            document.Add(new SearchField(BaseCatalogIndexBuilder.FieldConstants.Catalog, "Fashion"));
            document.Add(new SearchField(BaseCatalogIndexBuilder.FieldConstants.Outline, new object[] { "Fashion/Men", "Fashion/Men/Shirts" }));
            document.Add(new SearchField(BaseCatalogIndexBuilder.FieldConstants.IsActive, true));
            document.Add(new SearchField(BaseCatalogIndexBuilder.FieldConstants.AllowPreorder, false));
            document.Add(new SearchField(BaseCatalogIndexBuilder.FieldConstants.StartDate, new DateTime(startYear, 1, 1)));
            document.Add(new SearchField(BaseCatalogIndexBuilder.FieldConstants.EndDate, new DateTime(2099, 1, 1)));
            return document;
        }

        internal static void IndexThreeEntries(SearchManager manager)
        {
            manager.RemoveAll(Scope);
            manager.Index(Scope, Entry(1, "Red Oxford Shirt", "Red", 15));
            manager.Index(Scope, Entry(2, "Blue Linen Shirt", "Blue", 35));
            manager.Index(Scope, Entry(3, "Red Wool Hat", "Red", 25));
            manager.Commit();
        }

        internal static CatalogEntrySearchCriteria Criteria(string phrase)
        {
            var criteria = new CatalogEntrySearchCriteria { Locale = "en-US", Currency = "USD", MarketId = "US", SearchPhrase = phrase };
            criteria.CatalogNames.Add("Fashion");
            criteria.Add(new SearchFilter
            {
                field = "color",
                Descriptions = new Descriptions { defaultLocale = "en", Description = new[] { new Description { locale = "en", Value = "Colour" } } },
                Values = new SearchFilterValues
                {
                    SimpleValue = new[] { new SimpleValue { key = "Red", value = "Red", Descriptions = new Descriptions { Description = new Description[0] } },
                                          new SimpleValue { key = "Blue", value = "Blue", Descriptions = new Descriptions { Description = new Description[0] } } }
                }
            });
            return criteria;
        }

        internal static PriceRangeValue UpTo(decimal upper)
        {
            return new PriceRangeValue { key = "upto" + upper, currency = "USD", market = "US", upperbound = upper.ToString(), upperboundincluded = true, Descriptions = new Descriptions { Description = new Description[0] } };
        }

        [Fact]
        public void Entries_are_indexed_searched_filtered_sorted_paged_counted_and_removed()
        {
            var engine = StartWithSolr35();
            try
            {
                IndexSearchFilterSortPageCountAndRemove();
            }
            finally
            {
                engine.Uninitialize();
            }
        }

        /// <summary>
        /// The search jobs, through the configured provider.
        /// </summary>
        internal static void IndexSearchFilterSortPageCountAndRemove()
        {
            {
                var manager = new SearchManager("shop");
                IndexThreeEntries(manager);

                ISearchResults shirts = manager.Search(Criteria("shirt"));
                Assert.Equal(new[] { 1, 2 }, shirts.GetKeyFieldValues<int>().OrderBy(i => i));

                var cheapRed = Criteria(null);
                cheapRed.Add("color", new SimpleValue { key = "Red", value = "Red" });
                cheapRed.Add("price", UpTo(20));
                Assert.Equal(new[] { 1 }, manager.Search(cheapRed).GetKeyFieldValues<int>());

                var secondDearest = Criteria(null);
                secondDearest.Sort = new SearchSort("priceusd_us", true);
                secondDearest.StartingRecord = 1;
                secondDearest.RecordsToRetrieve = 1;
                ISearchResults page = manager.Search(secondDearest);
                Assert.Equal(3, page.TotalCount);
                Assert.Equal(new[] { 3 }, page.GetKeyFieldValues<int>());

                ISearchFacetGroup colours = manager.Search(Criteria(null)).FacetGroups.Single(g => g.FieldName == "color");
                Assert.Equal("Colour", colours.Name);
                Assert.Equal(2, colours.Facets.Single(f => f.Key == "Red").Count);
                Assert.Equal(1, colours.Facets.Single(f => f.Key == "Blue").Count);

                manager.Remove(Scope, BaseCatalogIndexBuilder.FieldConstants.Id, "1");
                manager.Commit();
                Assert.Equal(new[] { 2 }, manager.Search(Criteria("shirt")).GetKeyFieldValues<int>());
            }
        }

        [Fact]
        public void With_all_facet_values_on_a_colour_not_on_the_filter_comes_back_keyless_beside_a_selected_colour()
        {
            var engine = StartWith("Mediachase.Search.Providers.Solr35.SolrSearchProvider, Mediachase.Search.Providers.Solr35",
                "Mediachase.Search.Providers.Solr35.SolrSearchQueryBuilder, Mediachase.Search.Providers.Solr35", null, "facetLocalizedFieldValuesOnly", "false");
            try
            {
                var manager = new SearchManager("shop");
                IndexThreeEntries(manager);
                manager.Index(Scope, Entry(4, "Green Polo Shirt", "Green", 20));
                manager.Commit();

                var criteria = Criteria(null);
                criteria.Add("color", new SimpleValue { key = "Red", value = "Red" });
                criteria.Add("color", new SimpleValue { key = "Green", value = "Green" });
                ISearchFacetGroup colours = manager.Search(criteria).FacetGroups.Single(g => g.FieldName == "color");

                var green = (Facet)colours.Facets.Single(f => f.Name == "Green");
                Assert.Null(green.Key);
                Assert.Equal(1, green.Count);
                Assert.True(green.IsSelected);
                Assert.True(((Facet)colours.Facets.Single(f => f.Key == "Red")).IsSelected);
            }
            finally
            {
                engine.Uninitialize();
            }
        }

        [Fact]
        public void With_the_date_filter_off_entries_not_yet_started_are_found_and_selected_filters_still_apply()
        {
            var engine = StartWith("Mediachase.Search.Providers.Solr35.SolrSearchProvider, Mediachase.Search.Providers.Solr35",
                "Mediachase.Search.Providers.Solr35.SolrSearchQueryBuilder, Mediachase.Search.Providers.Solr35", null, "disableDateFilter", "true");
            try
            {
                var manager = new SearchManager("shop");
                IndexThreeEntries(manager);
                manager.Index(Scope, Entry(4, "Red Silk Shirt", "Red", 45, 2098));
                manager.Commit();

                var reds = Criteria("shirt");
                reds.Add("color", new SimpleValue { key = "Red", value = "Red" });

                Assert.Equal(new[] { 1, 4 }, manager.Search(reds).GetKeyFieldValues<int>().OrderBy(i => i));
            }
            finally
            {
                engine.Uninitialize();
            }
        }

        [Fact]
        public void Under_a_culture_with_another_calendar_dates_are_indexed_filtered_and_read_back_as_given()
        {
            var engine = StartWithSolr35();
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // Thai: the Buddhist calendar, in which 2020 is the year 2563.
                CultureInfo.CurrentCulture = new CultureInfo("th-TH");
                var manager = new SearchManager("shop");
                IndexThreeEntries(manager);
                manager.Index(Scope, Entry(4, "Red Silk Shirt", "Red", 45, 2098));
                manager.Commit();

                ISearchResults shirts = manager.Search(Criteria("shirt"));

                Assert.Equal(new[] { 1, 2 }, shirts.GetKeyFieldValues<int>().OrderBy(i => i));
                Assert.Equal(new DateTime(2020, 1, 1), shirts.Documents[0][BaseCatalogIndexBuilder.FieldConstants.StartDate].Value);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                engine.Uninitialize();
            }
        }

        /// <summary>
        /// Passes requests on to the Solr stand-in and answers as a Solr server with HTTP caching does while its index
        /// is unchanged: each answer carries the index's ETag, and a request that sends that ETag back gets Not Modified.
        /// </summary>
        private sealed class CachingSolr : IDisposable
        {
            private const string IndexETag = "\"index1\"";
            private readonly HttpListener _listener = new HttpListener();
            public readonly string Url;

            public CachingSolr()
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/solr/";
                probe.Stop();
                _listener.Prefixes.Add(Url);
                _listener.Start();
                Task.Run(() =>
                {
                    try
                    {
                        while (true) Answer(_listener.GetContext());
                    }
                    catch (Exception) when (!_listener.IsListening)
                    {
                    }
                });
            }

            private static void Answer(HttpListenerContext context)
            {
                using (HttpListenerResponse response = context.Response)
                {
                    if (context.Request.Headers["If-None-Match"] == IndexETag)
                    {
                        response.StatusCode = 304;
                        return;
                    }

                    using (var client = new WebClient())
                    {
                        string url = SolrUrl + context.Request.Url.PathAndQuery.Substring("/solr/".Length);
                        byte[] answer;
                        if (context.Request.HttpMethod == "POST")
                        {
                            client.Headers[HttpRequestHeader.ContentType] = context.Request.ContentType;
                            answer = client.UploadData(url, new BinaryReader(context.Request.InputStream).ReadBytes((int)context.Request.ContentLength64));
                        }
                        else
                        {
                            answer = client.DownloadData(url);
                        }
                        response.ContentType = client.ResponseHeaders[HttpResponseHeader.ContentType];
                        response.Headers[HttpResponseHeader.CacheControl] = "max-age=0";
                        response.Headers[HttpResponseHeader.ETag] = IndexETag;
                        response.OutputStream.Write(answer, 0, answer.Length);
                    }
                }
            }

            public void Dispose() => _listener.Close();
        }

        [Fact]
        public void With_caching_on_two_queries_posted_to_an_unchanged_index_each_find_their_own_entries()
        {
            using (var solr = new CachingSolr())
            {
                var engine = StartWith("Mediachase.Search.Providers.Solr35.SolrSearchProvider, Mediachase.Search.Providers.Solr35",
                    "Mediachase.Search.Providers.Solr35.SolrSearchQueryBuilder, Mediachase.Search.Providers.Solr35", solr.Url, "enableCaching", "true");
                try
                {
                    var manager = new SearchManager("shop");
                    IndexThreeEntries(manager);

                    Assert.Equal(new[] { 1, 2 }, manager.Search(Criteria("shirt")).GetKeyFieldValues<int>().OrderBy(i => i));
                    Assert.Equal(new[] { 3 }, manager.Search(Criteria("hat")).GetKeyFieldValues<int>());
                }
                finally
                {
                    engine.Uninitialize();
                }
            }
        }

        [Fact]
        public void A_keyword_that_matches_nothing_finds_nothing()
        {
            var engine = StartWithSolr35();
            try
            {
                var manager = new SearchManager("shop");
                IndexThreeEntries(manager);

                ISearchResults results = manager.Search(Criteria("umbrella"));

                Assert.Equal(0, results.TotalCount);
                Assert.Empty(results.GetKeyFieldValues<int>());
            }
            finally
            {
                engine.Uninitialize();
            }
        }
    }
}
