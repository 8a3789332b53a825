using System;
using System.Globalization;
using System.Linq;
using EPiServer;
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.Globalization;
using EPiServer.Security;
using Xunit;

namespace Commerce.Tests.Part001
{
    // The search service's page search, as the search page's script calls it: the host's search data source over the
    // pages below the start page, with the first ten words of the keyword.
    public class SearchPagesTests
    {
        [Fact]
        public void FindsThePagesHoldingTheFirstTenWordsOfTheKeywordAndNothingForABlankOne()
        {
            string word = "cuvee" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var previous = ContentLanguage.PreferredCulture;
            foreach (var name in new[] { "Red " + word, "White " + word })
            {
                var page = DataFactory.Instance.GetDefault<StandardPage>(ContentReference.RootPage);
                page.Name = name;
                page.URLSegment = name.Replace(' ', '-');
                // The link the site's content module gives a page below the start page.
                page.LinkURL = "/" + page.URLSegment + "/";
                DataFactory.Instance.Save(page, SaveAction.Publish, AccessLevel.NoAccess);
                if (page.LanguageBranch != null)
                {
                    ContentLanguage.PreferredCulture = new CultureInfo(page.LanguageBranch);
                }
            }
            try
            {
                var service = new SearchService();
                // An eleventh word, on no page, is dropped with the blanks between the words.
                var found = service.SearchPagesByKeyword(string.Join("  ", Enumerable.Repeat(word, 10)) + " nowhere", 0, 10);
                Assert.True(found.IsSuccess);
                Assert.Equal(2, found.TotalCount);
                Assert.Equal(new[] { "Red " + word, "White " + word }, found.Items.Select(i => i.Title).OrderBy(t => t));
                Assert.Contains(found.Items, i => i.PageLink.Contains("/Red-" + word + "/"));
                Assert.Single(service.SearchPagesByKeyword(word, 1, 10).Items);

                // A keyword of blanks leaves no word to search for: no pages, and no failure.
                var blank = service.SearchPagesByKeyword("   ", 0, 10);
                Assert.True(blank.IsSuccess);
                Assert.Empty(blank.Items);
            }
            finally
            {
                ContentLanguage.PreferredCulture = previous;
            }
        }
    }
}
