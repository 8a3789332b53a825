using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Search;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The faceted browsing service as the search page's script calls it: the facets of the site's search filters,
    /// counted by the Solr provider over the entries found, and the filters the visitor picked, sent as JSON.
    /// </summary>
    [Collection("ServiceLocator")]
    public class FacetedBrowsingTests
    {
        /// <summary>A request with the query string, on the search configuration of part 012's search helper tests.</summary>
        private static void Request(string query)
        {
            Part012.SearchFilterHelperTests.Request(query);
        }

        [Fact]
        public void ListsTheFacetsOfTheEntriesFoundAndTheFiltersPicked()
        {
            // The Solr provider on the Solr stand-in, with the visitor's market and the application, as part 012's tests start them.
            using (new Part012.SearchFilterHelperTests())
            {
                // The catalog cache's options, which the commerce start-up registers.
                ServiceLocator.SetLocator(new Part012.OverridingLocator(ServiceLocator.Current,
                    new Dictionary<Type, object> { { typeof(CatalogOptions), new CatalogOptions() } }));
                Part018.SolrSearchTests.IndexThreeEntries(new SearchManager("shop"));
                Request("");
                var all = new FacetedBrowsingService().ListAll(null, 0);
                Assert.True(all.IsSuccess);
                Assert.Empty(all.SelectedFilters);
                var colours = all.Facets.Single(g => g.GroupName == "Colour").Items.ToDictionary(f => f.Key, f => f.Count);
                Assert.Equal(2, colours["Red"]);
                Assert.Equal(1, colours["Blue"]);

                // Kept for five minutes, the node's facets are answered from the cache the second time.
                for (int i = 0; i < 2; i++)
                {
                    Request("");
                    Assert.Equal(2, new FacetedBrowsingService().ListAll(null, 5).Facets.Single(g => g.GroupName == "Colour").Items.Single(f => f.Key == "Red").Count);
                }

                Request("");
                var red = new FacetedBrowsingService().List("{\"color\":\"Red\"}", null, 0);
                Assert.Equal("Colour:Red", red.SelectedFilters.Select(f => f.GroupName + ":" + f.Key).Single());
                Assert.Equal(2, red.Facets.Single(g => g.GroupName == "Colour").Items.Single(f => f.Key == "Red").Count);
            }
        }
    }
}
