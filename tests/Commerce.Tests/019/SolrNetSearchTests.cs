using System.Linq;
using EPiServer.Framework.Initialization;
using Mediachase.Search;
using Commerce.Tests.Part018;
using Xunit;

namespace Commerce.Tests.Part019
{
    /// <summary>
    /// The search jobs through <see cref="SearchManager"/> and the SolrNet provider the search
    /// options name, against the Solr stand-in (stubs/Solr), and the same search through both Solr
    /// providers.
    /// </summary>
    [Collection("ServiceLocator")]
    public class SolrNetSearchTests
    {
        private static InitializationEngine StartWithSolrNet()
        {
            return SolrSearchTests.StartWith("Mediachase.Search.Providers.Solr.SolrSearchProvider, Mediachase.Search.Providers.Solr",
                "Mediachase.Search.Providers.Solr.SolrSearchQueryBuilder, Mediachase.Search.Providers.Solr");
        }

        [Fact]
        public void Entries_are_indexed_searched_filtered_sorted_paged_counted_and_removed()
        {
            var engine = StartWithSolrNet();
            try
            {
                SolrSearchTests.IndexSearchFilterSortPageCountAndRemove();
            }
            finally
            {
                engine.Uninitialize();
            }
        }

        [Fact]
        public void Removing_by_a_value_with_spaces_removes_only_that_entry()
        {
            var engine = StartWithSolrNet();
            try
            {
                var manager = new SearchManager("shop");
                SolrSearchTests.IndexThreeEntries(manager);

                manager.Remove(SolrSearchTests.Scope, "name", "Red Oxford Shirt");
                manager.Commit();

                Assert.Equal(new[] { 2, 3 }, manager.Search(SolrSearchTests.Criteria(null)).GetKeyFieldValues<int>().OrderBy(i => i));
            }
            finally
            {
                engine.Uninitialize();
            }
        }

        [Fact]
        public void A_search_the_server_cannot_answer_raises_a_search_exception()
        {
            var engine = SolrSearchTests.StartWith("Mediachase.Search.Providers.Solr.SolrSearchProvider, Mediachase.Search.Providers.Solr",
                "Mediachase.Search.Providers.Solr.SolrSearchQueryBuilder, Mediachase.Search.Providers.Solr", "http://127.0.0.1:9/solr/");
            try
            {
                Assert.ThrowsAny<SearchException>(() => new SearchManager("shop").Search(SolrSearchTests.Criteria("shirt")));
            }
            finally
            {
                engine.Uninitialize();
            }
        }

        [Fact]
        public void Both_Solr_providers_find_the_same_entries_in_the_same_order()
        {
            var engine = SolrSearchTests.StartWithSolr35();
            int[] solr35;
            int solr35Reds;
            try
            {
                var manager = new SearchManager("shop");
                SolrSearchTests.IndexThreeEntries(manager);
                var criteria = SolrSearchTests.Criteria("red");
                criteria.Sort = new SearchSort("priceusd_us", false);
                ISearchResults results = manager.Search(criteria);
                solr35 = results.GetKeyFieldValues<int>();
                solr35Reds = results.FacetGroups.Single().Facets.Single(f => f.Key == "Red").Count;
            }
            finally
            {
                engine.Uninitialize();
            }

            engine = StartWithSolrNet();
            try
            {
                var criteria = SolrSearchTests.Criteria("red");
                criteria.Sort = new SearchSort("priceusd_us", false);
                ISearchResults results = new SearchManager("shop").Search(criteria);

                Assert.Equal(new[] { 1, 3 }, solr35);
                Assert.Equal(solr35, results.GetKeyFieldValues<int>());
                Assert.Equal(solr35Reds, results.FacetGroups.Single().Facets.Single(f => f.Key == "Red").Count);
            }
            finally
            {
                engine.Uninitialize();
            }
        }
    }
}
