using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Web;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.DynamicEntities;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.Common;
using EPiServer.Common.Comments;
using EPiServer.Common.Queries;
using EPiServer.Common.Tags;
using EPiServer.Core;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Website.Search;
using Mediachase.Search;
using Mediachase.Search.Extensions;
using Xunit;
using HostComment = EPiServer.Common.Comments.Comment;

#pragma warning disable 618 // the storefront's entries still carry their associations as EntryAssociation

namespace Commerce.Tests.Part001
{
    // The storefront's browsing: the related-product lists of an entry, the search over products, reviews and
    // pages together, and the most recent reviews of the visitor's market.
    [Collection("HttpContext")]
    public class BrowsingTests : IDisposable, IStoreHelper, IUriSupport, ILanguageManager, ISearchFilterHelper
    {
        private Entry[] _products = new Entry[0];

        public BrowsingTests()
        {
            if (AppDomain.CurrentDomain.GetData(".appVPath") == null)
            {
                AppDomain.CurrentDomain.SetData(".appVPath", "/");
                AppDomain.CurrentDomain.SetData(".appPath", Path.GetTempPath());
            }
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            HttpContext.Current.User = new GenericPrincipal(new GenericIdentity(string.Empty), new string[0]);
        }

        public void Dispose()
        {
            HttpContext.Current = null;
        }

        private static Entry Wine(string code, bool active)
        {
            var attributes = new ItemAttributes { Attribute = new[] { new ItemAttribute { Name = "Description", Value = new[] { "<p>About " + code + "</p>" } } } };
            return new Entry { ID = code, Name = code, IsActive = active, StartDate = DateTime.Now.AddDays(-1), EndDate = DateTime.Now.AddDays(1), ItemAttributes = attributes };
        }

        private static Association Associated(string name, params Entry[] entries)
        {
            return new Association { Name = name, EntryAssociations = new EntryAssociations { Association = entries.Select(e => new EntryAssociation { Entry = e }).ToArray() } };
        }

        [Fact]
        public void YouMayAlsoLikeListsTheAvailableCrossSellEntriesUpToTheLimit()
        {
            var red = Wine("red", true);
            red.Associations = new[]
            {
                Associated("Accessories", Wine("glass", true)),
                Associated("CrossSell", Wine("rose", true), Wine("old", false), Wine("white", true), Wine("port", true))
            };
            var controller = new YouMayAlsoLikeController((code, responseGroup) => code == "red" ? red : null, this, this,
                new RatingHelper(code => null, code => 4d), path => "/site" + path);

            var result = controller.GetAssociatedProducts("red", 2);

            Assert.True(result.IsSuccess);
            var items = result.Items.Cast<YouMayAlsoLikeItem>().ToList();
            Assert.Equal(new[] { "rose", "white" }, items.Select(i => i.ProductCode));
            Assert.Equal("/site/wines/rose", items[0].EntryLink);
            Assert.Equal("Wine rose", items[0].DisplayName);
            Assert.Contains("About rose", items[0].ShortDescription);
            Assert.StartsWith("80", items[0].PercentageRating);
            Assert.True(YouMayAlsoLikeController.IsTabVisible(red));

            // An unknown or empty code finds nothing; an entry with no cross-sell shows no tab.
            Assert.False(controller.GetAssociatedProducts("blue", 2).IsSuccess);
            Assert.False(controller.GetAssociatedProducts("", 2).IsSuccess);
            Assert.False(YouMayAlsoLikeController.IsTabVisible(Wine("plain", true)));
            Assert.False(YouMayAlsoLikeController.IsTabVisible(null));
        }

        [Fact]
        public void ThePersonalizationModuleReadsTheEntryThroughTheCatalogContextWhichRefusesIt()
        {
            using (new CommerceDatabaseHost())
            {
                HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
                Assert.Throws<LicenseException>(() => new PersonalizationModuleController().GetAssociatedProducts("red", 3));
            }
        }

        [Fact]
        public void SearchAllTakesProductsReviewsAndPagesInTurnAndPagesThroughThem()
        {
            string word = "tannin" + Guid.NewGuid().ToString("N").Substring(0, 6);
            _products = new[] { Wine("p1", true), Wine("p2", true) };
            var entity = ProductEntityHandler.Instance.GetEntity(Guid.NewGuid(), 7201);
            foreach (var body in new[] { "Soft " + word + "s.", "Firm " + word + "." })
            {
                CommentHandler.Instance.AddComment(new HostComment(entity, "Review", body, null) { Status = EntityStatus.Approved });
            }
            var pages = new PageDataCollection { new PageData { PageName = "Cellar", ChangedBy = "editor" }, new PageData { PageName = "Tasting", ChangedBy = "editor" } };
            var reviewHelper = new ReviewHelper((pageId, id) => entity, (id, responseGroup) => new Entry { ID = "wine-" + id }, e => "/wines/" + e.ID, url => url,
                comment => comment.CommentedEntity.GetEntity());
            var searchProducts = new SearchProductService(null, null, this, this, this, code => new ResultMessage { IsSuccess = code == "p2" }, null, null,
                new RatingHelper(code => null, code => 0d), new ProductHelper(row => Guid.Empty, code => null, null, code => Guid.Empty));
            Func<SearchAllController> controller = () => new SearchAllController(new SearchProductController(null, this, new NameValueCollection()),
                new SearchReviewController(QueryHandler.Instance, CommentHandler.Instance, reviewHelper, comment => comment.ToSerializable()),
                new SearchPagesController(keyword => keyword == word ? pages : new PageDataCollection(), page => "/" + page.PageName),
                searchProducts);

            var all = controller().Search(0, 10, "en", word);

            Assert.True(all.IsSuccess);
            Assert.Equal(new[] { 2, 2, 2, 6 }, new[] { all.ProductCount, all.ReviewCount, all.CmsPagesCount, all.TotalCount });
            Assert.Equal(new[] { "product p1", "review", "page Cellar", "product p2", "review", "page Tasting" }, all.SearchAllItems.Select(Describe));
            Assert.Equal("Wine p1", all.SearchAllItems.First().Product.Name);
            Assert.True(all.SearchAllItems.ElementAt(3).Product.IsInCompareList);
            Assert.Equal("/wines/wine-7201", all.SearchAllItems.ElementAt(1).Review.ProductPageLink);

            // The third and fourth of the interleaved list; -1 asks for the counts alone.
            Assert.Equal(new[] { "page Cellar", "product p2" }, controller().Search(2, 2, "en", word).SearchAllItems.Select(Describe));
            var counts = controller().Search(0, -1, "en", word);
            Assert.Equal(6, counts.TotalCount);
            Assert.Null(counts.SearchAllItems);
        }

        private static string Describe(SearchAllResultItem item)
        {
            return item.Product != null ? "product " + item.Product.Code : item.Review != null ? "review" : "page " + item.CmsPage.Title;
        }

        [Fact]
        public void RecentReviewsAreTheMarketsNewestFirstUpToTheNumberAsked()
        {
            string marketId = "M" + Guid.NewGuid().ToString("N").Substring(0, 6);
            var entity = ProductEntityHandler.Instance.GetEntity(Guid.NewGuid(), 7202);
            foreach (var market in new[] { marketId, "OTHER", marketId, marketId })
            {
                var comment = new HostComment(entity, "Review in " + market, "Body", null) { Status = EntityStatus.Approved };
                comment.EntityTags.Add(new EntityTag(new MarketTag(market), null, null));
                CommentHandler.Instance.AddComment(comment);
                Thread.Sleep(20);
            }
            IMarket visitorsMarket = new MarketImpl(new MarketId(marketId));
            var controller = new RecentReviewsController(new RoleHelper(), CommentHandler.Instance, null, null, null, () => visitorsMarket);

            var reviews = controller.GetRecentReviews(2, CommentHandler.Instance, null, new CatalogEntryResponseGroup());

            Assert.Equal(2, reviews.Count);
            Assert.All(reviews, r => Assert.Equal("Review in " + marketId, r.Header));
            Assert.True(reviews[0].Postdate >= reviews[1].Postdate);
            Assert.All(reviews, r => Assert.Null(r.Product));

            Assert.Empty(controller.GetRecentReviews(0, CommentHandler.Instance, null, new CatalogEntryResponseGroup()));
            Assert.Throws<ArgumentNullException>(() => controller.GetRecentReviews(3, null, null, new CatalogEntryResponseGroup()));
        }

        public string GetEntryPath(Entry entry) { return "/wines/" + entry.ID; }

        public string GetEntryDisplayName(Entry entry) { return "Wine " + entry.ID; }

        public Price GetCurrentPrice(Entry entry) { return null; }

        public Price GetCurrentPrice(Entry entry, int minQuantity) { return null; }

        public Price GetDiscountPrice(Entry entry) { return null; }

        public Price GetDiscountPrice(Entry entry, Price mainPrice) { return null; }

        public Price GetSalePrice(Entry entry, decimal quantity) { return null; }

        public string GetThumbnailImageLink(Entry entry) { return "/images/" + entry.ID + ".png"; }

        public string ResolveUrlBySettings(string path) { return path; }

        public string AbsoluteUrlBySettings(string path) { return "http://shop" + path; }

        public string Translate(string key) { return key; }

        public CatalogEntrySearchCriteria CreateSearchCriteria(string keywords, SearchSort sort)
        {
            var criteria = new CatalogEntrySearchCriteria { SearchPhrase = keywords };
            criteria.CatalogNames.Add("Wines");
            return criteria;
        }

        public Entries SearchEntries(CatalogEntrySearchCriteria criteria, CatalogEntryResponseGroup responseGroup, bool cacheResults, TimeSpan cacheTimeout)
        {
            return new Entries { Entry = _products.Skip(criteria.StartingRecord).Take(criteria.RecordsToRetrieve).ToArray(), TotalResults = _products.Length };
        }

        public SelectedFilter[] GetSelectedFilters() { throw new NotSupportedException(); }

        public StringCollection GetOutlinesForNode(string nodeCode) { throw new NotSupportedException(); }

        public ISearchResults Results { get { throw new NotSupportedException(); } }

        public ISearchResults SearchEntries(CatalogEntrySearchCriteria criteria) { throw new NotSupportedException(); }
    }
}
