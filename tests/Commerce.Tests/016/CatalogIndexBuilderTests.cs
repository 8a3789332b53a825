using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Commerce.Tests.Part010;
using Commerce.Tests.Part018;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Pricing;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Search;
using Mediachase.Search.Extensions;
using Mediachase.Search.Extensions.Indexers;
using Xunit;

namespace Commerce.Tests.Part016
{
    /// <summary>
    /// Catalog entries made here are indexed by the catalog indexer and found through
    /// <see cref="SearchManager"/> and the configured Solr provider, on the Solr stand-in.
    /// </summary>
    [Collection("ServiceLocator")]
    public class CatalogIndexBuilderTests
    {
        private static readonly CatalogNode Men = new CatalogNode { CatalogNodeId = 1, ID = "Men" };
        private static readonly CatalogNode Shirts = new CatalogNode { CatalogNodeId = 2, ID = "Shirts", ParentNodeId = 1 };
        private static readonly CatalogNode Hats = new CatalogNode { CatalogNodeId = 3, ID = "Hats", ParentNodeId = 1 };

        private static Entry Entry(int id, string name, CatalogNode node, string colour, params PriceValue[] prices)
        {
            return new Entry
            {
                CatalogEntryId = id,
                ID = "E-" + id,
                Name = name,
                EntryType = "Variation",
                IsActive = true,
                StartDate = new DateTime(2020, 1, 1),
                EndDate = new DateTime(2099, 1, 1),
                Nodes = new CatalogNodes { CatalogNode = new[] { node } },
                PriceValues = new PriceValues { PriceValue = prices },
                ItemAttributes = new ItemAttributes { Attribute = new[] { new ItemAttribute { Name = "Colour", Value = new[] { colour } } } }
            };
        }

        private static PriceValue Price(string market, decimal amount)
        {
            return new PriceValue { MarketId = market, UnitPrice = new Money(amount, "USD") };
        }

        private static int[] Find(SearchManager manager, Action<CatalogEntrySearchCriteria> set, string catalogName = "Fashion")
        {
            var criteria = new CatalogEntrySearchCriteria { Locale = "en", Currency = "USD", MarketId = "US" };
            criteria.CatalogNames.Add(catalogName);
            set(criteria);
            return manager.Search(criteria).GetKeyFieldValues<int>().OrderBy(i => i).ToArray();
        }

        [Fact]
        public void Indexed_entries_are_found_by_keyword_outline_meta_field_and_market_price()
        {
            var engine = SolrSearchTests.StartWithSolr35();
            try
            {
                var manager = new SearchManager("catalogshop");
                manager.RemoveAll(new CatalogEntrySearchCriteria().Scope);
                var nodes = new[] { Men, Shirts, Hats }.ToDictionary(n => n.CatalogNodeId);
                int indexed = new CatalogIndexBuilder(manager).IndexEntries("Fashion", "en", new[]
                {
                    Entry(1, "Oxford Shirt", Shirts, "Red", Price("US", 15), Price("UK", 9)),
                    Entry(2, "Linen Shirt", Shirts, "Blue", Price("US", 35)),
                    Entry(3, "Wool Hat", Hats, "Red", Price("US", 25), Price("US", 22))
                }, nodes);

                Assert.Equal(3, indexed);
                Assert.Equal(new[] { 1 }, Find(manager, c => c.SearchPhrase = "oxford"));
                Assert.Equal(new[] { 1, 2 }, Find(manager, c => c.Outlines.Add("Fashion/Men/Shirts")));
                Assert.Equal(new[] { 1, 2, 3 }, Find(manager, c => c.Outlines.Add("Fashion/Men")));
                Assert.Equal(new[] { 1, 3 }, Find(manager, c => c.Add("colour", new SimpleValue { key = "red", value = "Red" })));
                // Entry 1 costs 9 in the UK but 15 in the US; entry 3's lowest US price is 22.
                Assert.Equal(new[] { 1, 3 }, Find(manager, c => c.Add("price", SolrSearchTests.UpTo(22))));
            }
            finally
            {
                engine.Uninitialize();
            }
        }

        [Fact]
        public void A_build_indexes_the_catalogs_from_the_database_past_the_licence_check_and_a_search_finds_the_entries()
        {
            // The search options as a site's settings give them, for the Solr 3.5 provider on the Solr stand-in.
            var options = new SearchOptions { DefaultSearchProvider = "Solr" };
            options.SearchProviders["Solr"] = new Dictionary<string, string>
            {
                { "type", "Mediachase.Search.Providers.Solr35.SolrSearchProvider, Mediachase.Search.Providers.Solr35" },
                { "queryBuilderType", "Mediachase.Search.Providers.Solr35.SolrSearchQueryBuilder, Mediachase.Search.Providers.Solr35" },
                { "url", SolrSearchTests.SolrUrl }, { "shareCores", "false" }
            };
            var manager = new SearchManager("catalogdb", options);
            var builder = new IndexBuilder(Path.Combine(Path.GetTempPath(), "index-" + Guid.NewGuid().ToString("N")), "CatalogIndexer", "catalogdb");
            var asked = new List<DateTime?>();

            // In a web application the catalog system refuses the first read; the build stays started, not completed.
            using (var host = new CommerceDatabaseHost())
            {
                var indexer = new CatalogIndexBuilder(manager, host.Get<ICatalogSystem>(), host.Get<IPriceService>());
                Assert.Throws<LicenseException>(() => builder.BuildIndex(false, since => indexer.IndexCatalogs(since)));
            }

            using (var host = SmallCatalog.StartHost())
            {
                var c = SmallCatalog.Create(host);
                var indexer = new CatalogIndexBuilder(manager, host.Get<ICatalogSystem>(), host.Get<IPriceService>());
                // So the next build indexes everything; the one after it only what changed since: the variation, whose
                // meta data is saved in between (as the back office's entry edit saves it).
                var indexed = new List<int>();
                builder.BuildIndex(false, since => { asked.Add(since); indexed.Add(indexer.IndexCatalogs(since)); });
                new MetaObject(MetaClass.Load(CatalogContext.MetaDataContext, "CatalogEntryEx"), c.VariationId).AcceptChanges(CatalogContext.MetaDataContext);
                Assert.Equal(Status.Completed, builder.BuildIndex(false, since => { asked.Add(since); indexed.Add(indexer.IndexCatalogs(since)); }).Status);
                Assert.Null(asked[0]);
                Assert.NotNull(asked[1]);
                Assert.True(indexed[0] >= 3);
                Assert.Equal(1, indexed[1]);

                Assert.Equal(new[] { c.CrossSellId }, Find(manager, q => q.SearchPhrase = "garnacha", c.Name));
                Assert.Equal(new[] { c.ProductId, c.VariationId, c.CrossSellId }, Find(manager, q => q.Outlines.Add(c.Name + "/" + c.TopNodeCode), c.Name));
                Assert.Equal(new[] { c.CrossSellId }, Find(manager, q => q.Outlines.Add(c.Name + "/" + c.TopNodeCode + "/" + c.SubNodeCode), c.Name));
                Assert.Equal(new[] { c.CrossSellId }, Find(manager, q => q.Add("price", SolrSearchTests.UpTo(10)), c.Name));
            }
        }
    }
}
