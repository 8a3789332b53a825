using System;
using System.Linq;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using Xunit;

namespace Commerce.Tests.Part001
{
    // The quick search's popular phrases are tags kept in the dynamic data store, counted per
    // search. The default item's text comes from the site's localization service.
    [Collection("ServiceLocator")]
    public class QuickSearchControllerTests
    {
        [Fact]
        public void SearchesAreCountedPerPhraseAndTheMostSearchedComeFirst()
        {
            string red = "red " + Guid.NewGuid().ToString("N"), rose = "rose " + Guid.NewGuid().ToString("N");
            QuickSearchController controller;
            using (new CommerceDatabaseHost())
            {
                controller = new QuickSearchController();
            }
            controller.AddPopularSearchPhrase("  " + red + " ");
            controller.AddPopularSearchPhrase(rose);
            controller.AddPopularSearchPhrase(red.ToUpperInvariant());

            var phrases = controller.GetPopularSearchPhrases().Where(t => t.Name == red || t.Name == rose).ToList();
            Assert.Equal(new[] { red + ":2", rose + ":1" }, phrases.Select(t => t.Name + ":" + t.TagItemsCount));
            Assert.Equal(0, controller.InsertDefaultItemAtFirst(phrases)[0].TagItemsCount);
            Assert.Throws<ArgumentNullException>(() => controller.AddPopularSearchPhrase("   "));
        }
    }
}
