using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Xml.Serialization;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Website.Search;
using Mediachase.Search;
using Mediachase.Search.Extensions;
using Xunit;
using AppContext = Mediachase.Commerce.Core.AppContext;
using SolrSearchTests = Commerce.Tests.Part018.SolrSearchTests;

namespace Commerce.Tests.Part012
{
    /// <summary>
    /// The store's search helper on a request whose query string selects filter values of the site's search
    /// configuration, searching through the Solr 3.5 provider that the search options name, against the Solr stand-in.
    /// </summary>
    [Collection("ServiceLocator")]
    public class SearchFilterHelperTests : IDisposable
    {
        /// <summary>The current visitor's market, which the market service would read from the database.</summary>
        private class UsMarket : ICurrentMarket
        {
            public IMarket GetCurrentMarket() => new MarketImpl(new MarketId("US"));
            public void SetCurrentMarket(MarketId marketId) => throw new NotSupportedException();
        }

        private readonly System.Web.HttpContext _previousContext = System.Web.HttpContext.Current;
        private readonly CultureInfo _previousCulture = Thread.CurrentThread.CurrentCulture;
        private readonly EPiServer.Framework.Initialization.InitializationEngine _engine;

        public SearchFilterHelperTests()
        {
            WebsiteTests.SetApplicationPaths();
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            _engine = SolrSearchTests.StartWithSolr35();
            ServiceLocator.SetLocator(new OverridingLocator(ServiceLocator.Current, new Dictionary<Type, object> { { typeof(ICurrentMarket), new UsMarket() } }));
            AppContext.Current.ApplicationName = "shop";
        }

        public void Dispose()
        {
            AppContext.Current.ApplicationName = null;
            _engine.Uninitialize();
            Thread.CurrentThread.CurrentCulture = _previousCulture;
            System.Web.HttpContext.Current = _previousContext;
        }

        private static Descriptions Named(string english, string french = null)
        {
            var descriptions = new List<Description> { new Description { locale = "en", Value = english } };
            if (french != null)
                descriptions.Insert(0, new Description { locale = "fr-fr", Value = french });
            return new Descriptions { defaultLocale = "en", Description = descriptions.ToArray() };
        }

        /// <summary>
        /// Writes the site's search configuration, a colour filter and a price filter, where the helper reads it,
        /// and starts a request with the query string.
        /// </summary>
        internal static SearchFilterHelper Request(string query)
        {
            var config = new SearchConfig
            {
                version = 1m,
                SearchFilters = new[]
                {
                    new SearchFilter
                    {
                        field = "color",
                        Descriptions = Named("Colour", "Couleur"),
                        Values = new SearchFilterValues
                        {
                            SimpleValue = new[]
                            {
                                new SimpleValue { key = "Red", value = "Red", Descriptions = Named("Red", "Rouge") },
                                new SimpleValue { key = "Blue", value = "Blue", Descriptions = Named("Blue", "Bleu") }
                            }
                        }
                    },
                    new SearchFilter
                    {
                        field = "price",
                        Descriptions = Named("Price"),
                        Values = new SearchFilterValues
                        {
                            PriceRangeValue = new[]
                            {
                                new PriceRangeValue { key = "upto20", currency = "USD", market = "US", upperbound = "20", upperboundincluded = true, Descriptions = Named("Up to $20") }
                            }
                        }
                    }
                }
            };

            string folder = Directory.CreateDirectory(Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data")).FullName;
            using (var stream = File.Create(Path.Combine(folder, "SearchFilters.config")))
            {
                new XmlSerializer(typeof(SearchConfig)).Serialize(stream, config);
            }

            System.Web.HttpContext.Current = new System.Web.HttpContext(new SimpleWorkerRequest("default.aspx", query, new StringWriter()));
            return SearchFilterHelper.Current;
        }

        [Fact]
        public void CriteriaFromTheSelectedFiltersFindTheirEntriesThroughTheConfiguredProvider()
        {
            SolrSearchTests.IndexThreeEntries(new SearchManager("shop"));
            var helper = Request("color=Red&price=upto20&page=2");
            Assert.Same(helper, SearchFilterHelper.Current);

            SelectedFilter[] selected = helper.SelectedFilters;
            Assert.Equal(new[] { "Colour:Red", "Price:Up to $20" }, selected.Select(s => s.Name + ":" + s.ValueName));
            Assert.Equal("/default.aspx?price=upto20&page=2", selected[0].RemoveUrl);

            CatalogEntrySearchCriteria criteria = helper.CreateSearchCriteria(null, new SearchSort("priceusd_us", true));
            Assert.Equal("en-US", criteria.Locale);
            Assert.Equal("USD", criteria.Currency.CurrencyCode);
            Assert.Equal("US", criteria.MarketId.Value);
            Assert.Equal(new[] { "color", "price" }, criteria.ActiveFilterFields);
            Assert.Equal(2, criteria.Filters.Length);

            ISearchResults results = helper.SearchEntries(criteria);
            Assert.Equal(new[] { 1 }, results.GetKeyFieldValues<int>());
            Assert.Same(results, helper.Results);
            // The configured filters come back as facets, counted over the entries found.
            Assert.Equal(1, results.FacetGroups.Single(g => g.FieldName == "color").Facets.Single(f => f.Key == "Red").Count);

            var unfiltered = Request("");
            Assert.Equal(new[] { 1, 2 }, unfiltered.SearchEntries(unfiltered.CreateSearchCriteria("shirt", null)).GetKeyFieldValues<int>().OrderBy(i => i));
        }

        [Fact]
        public void AValueTheConfigurationDoesNotListSelectsNothingAndNamesFollowTheSitesLanguage()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            var helper = Request("color=Blue&price=upto99");

            SelectedFilter filter = helper.SelectedFilters.Single();
            Assert.Equal("Couleur", filter.Name);
            Assert.Equal("Bleu", filter.ValueName);
            Assert.Equal("/default.aspx?price=upto99", filter.RemoveUrl);
            Assert.Equal(new[] { "color" }, helper.CreateSearchCriteria(null, null).ActiveFilterFields);
        }
    }
}
