using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Markets;
using Xunit;

namespace Commerce.Tests.Part001
{
    public class RecentlyViewedControllerTests
    {
        private readonly Dictionary<string, string> _cookies = new Dictionary<string, string>();
        private readonly IMarket _market = new MarketImpl(new MarketId("SE"));

        private RecentlyViewedController CreateController(params string[] codesInCatalog)
        {
            return new RecentlyViewedController(
                key => _cookies.TryGetValue(key, out var value) ? value : null,
                (code, responseGroup, market) => codesInCatalog.Contains(code) ? new Entry { ID = code } : null,
                (key, value) => _cookies[key] = value,
                () => _market);
        }

        [Fact]
        public void KeepsTheNewestDistinctCodesOfTheMarket()
        {
            var controller = CreateController("a", "b", "c", "d", "e");
            foreach (var code in new[] { "a", "b", "c", "b", "d", "e" })
            {
                controller.AddBrowseHistory(code);
            }

            Assert.Equal(new[] { "e", "d", "b" }, controller.GetBrowseHistory().Select(entry => entry.ID));
            // Four are kept; the current product is left out of what is shown.
            Assert.Equal(new[] { "e", "b", "c" }, controller.GetBrowseHistory("d").Select(entry => entry.ID));
            Assert.Equal(new[] { "BrowseHistory_SE" }, _cookies.Keys);
        }

        [Fact]
        public void SkipsCodesNoLongerInTheCatalogAndRefusesAnEmptyCode()
        {
            var controller = CreateController("x:1", "z");
            controller.AddBrowseHistory("z");
            controller.AddBrowseHistory("gone");
            controller.AddBrowseHistory("x:1");

            Assert.Equal(new[] { "x:1", "z" }, controller.GetBrowseHistory().Select(entry => entry.ID));
            Assert.Throws<ArgumentNullException>(() => controller.AddBrowseHistory(""));
        }

        [Fact]
        public void StartsAfreshFromACookieItCannotRead()
        {
            _cookies["BrowseHistory_SE"] = "9:tooshort";
            var controller = CreateController("p");
            controller.AddBrowseHistory("p");
            Assert.Equal(new[] { "p" }, controller.GetBrowseHistory().Select(entry => entry.ID));
        }
    }
}
