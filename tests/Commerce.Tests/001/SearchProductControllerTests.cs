using System;
using System.Collections.Specialized;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Website.Search;
using Mediachase.Search;
using Mediachase.Search.Extensions;
using Xunit;

namespace Commerce.Tests.Part001
{
    // Keyword search goes to the site's search filter helper with the keyword tidied and the page
    // asked for; the helper here answers from two entries.
    public class SearchProductControllerTests : ISearchFilterHelper
    {
        private CatalogEntrySearchCriteria _searched;

        [Fact]
        public void KeywordSearchSendsTheTidiedKeywordAndPageToTheSearchHelper()
        {
            var controller = new SearchProductController(null, this, new NameValueCollection());

            Entries found = controller.Search(10, 20, "  red \t  wine ");

            Assert.Equal("red wine", _searched.SearchPhrase);
            Assert.Equal(10, _searched.StartingRecord);
            Assert.Equal(20, _searched.RecordsToRetrieve);
            Assert.Equal(new[] { "red-1", "red-2" }, Array.ConvertAll(found.Entry, e => e.ID));

            _searched = null;
            Assert.Null(controller.Search(0, 20, "").Entry);
            Assert.Null(_searched);
        }

        public CatalogEntrySearchCriteria CreateSearchCriteria(string keywords, SearchSort sort)
        {
            var criteria = new CatalogEntrySearchCriteria { SearchPhrase = keywords };
            criteria.CatalogNames.Add("Wines");
            return criteria;
        }

        public Entries SearchEntries(CatalogEntrySearchCriteria criteria, CatalogEntryResponseGroup responseGroup, bool cacheResults, TimeSpan cacheTimeout)
        {
            _searched = criteria;
            return new Entries { Entry = new[] { new Entry { ID = "red-1" }, new Entry { ID = "red-2" } }, TotalResults = 2 };
        }

        public SelectedFilter[] GetSelectedFilters() { throw new NotSupportedException(); }

        public StringCollection GetOutlinesForNode(string nodeCode) { throw new NotSupportedException(); }

        public ISearchResults Results { get { throw new NotSupportedException(); } }

        public ISearchResults SearchEntries(CatalogEntrySearchCriteria criteria) { throw new NotSupportedException(); }
    }
}
