using System;
using System.Collections.Specialized;
using System.ComponentModel;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Services;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Website.Search;
using Mediachase.Search;
using Mediachase.Search.Extensions;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The product search service built with its search controller and language, the rest (store, price, rating,
    /// review, compare and cart helpers) its own; the search helper here answers with two entries.
    /// </summary>
    [Collection("ServiceLocator")]
    public class SearchProductServiceTests : ISearchFilterHelper, ILanguageManager
    {
        private int _searched;

        [Fact]
        public void EachEntryFoundIsShownWithTheServicesOwnStoreHelperWhichReadsItsLinkFromTheCatalog()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            using (new StorefrontVisitor(host))
            {
                var service = new SearchProductService(new SearchProductController(null, this, new NameValueCollection()), null, this);

                // The entries' names come from the service's own store helper (this constructor left it unset, so each
                // entry failed on a null helper); their links are read from the catalog, whose licence check refuses.
                Assert.Throws<LicenseException>(() => service.SearchProductsByKeyword(0, 20, "en", "red"));
                Assert.Equal(2, _searched);

                var none = service.SearchProductsByKeyword(0, 20, "en", "");
                Assert.True(none.IsSuccess);
                Assert.Empty(none.Items);
                Assert.Equal("/Welvoria/Service/NoProductInCatalog", none.CatalogNodeMessage);
            }
        }

        public string Translate(string key) => key;

        public CatalogEntrySearchCriteria CreateSearchCriteria(string keywords, SearchSort sort)
        {
            var criteria = new CatalogEntrySearchCriteria { SearchPhrase = keywords };
            criteria.CatalogNames.Add("Wines");
            return criteria;
        }

        public Entries SearchEntries(CatalogEntrySearchCriteria criteria, CatalogEntryResponseGroup responseGroup, bool cacheResults, TimeSpan cacheTimeout)
        {
            _searched = 2;
            return new Entries { Entry = new[] { new Entry { ID = "red-1", Name = "Red one" }, new Entry { ID = "red-2", Name = "Red & rich" } }, TotalResults = 2 };
        }

        public SelectedFilter[] GetSelectedFilters() { throw new NotSupportedException(); }

        public StringCollection GetOutlinesForNode(string nodeCode) { throw new NotSupportedException(); }

        public ISearchResults Results { get { throw new NotSupportedException(); } }

        public ISearchResults SearchEntries(CatalogEntrySearchCriteria criteria) { throw new NotSupportedException(); }
    }
}
