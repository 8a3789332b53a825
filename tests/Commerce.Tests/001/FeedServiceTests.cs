using System;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel.Syndication;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.DynamicEntities;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.Common;
using EPiServer.Common.Comments;
using EPiServer.Common.Tags;
using Xunit;
using HostComment = EPiServer.Common.Comments.Comment;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The recent-reviews feed of the visitor's market, as RSS and as Atom, through the feed service.
    /// </summary>
    [Collection("ServiceLocator")]
    public class FeedServiceTests
    {
        [Fact]
        public void TheRecentReviewsFeedOfTheVisitorsMarketIsRssOrAtomAndReadsEachReviewedWineFromTheCatalog()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            using (var visitor = new StorefrontVisitor(host))
            {
                var service = new FeedService();
                Assert.Null(service.GetSyndicationFeed("mostviewed", "rss"));

                // No review in the market yet: a feed with its title and no items, RSS when asked, else Atom.
                var rss = service.GetSyndicationFeed("mostrecentcomments", "rss");
                Assert.IsType<Rss20FeedFormatter>(rss);
                Assert.Empty(rss.Feed.Items);
                Assert.NotNull(rss.Feed.Title);
                Assert.IsType<Atom10FeedFormatter>(service.GetSyndicationFeed("mostrecentcomments", null));

                var entity = ProductEntityHandler.Instance.GetEntity(Guid.NewGuid(), 7201);
                foreach (var body in new[] { "Round.", "Dry." })
                {
                    var comment = new HostComment(entity, "Header", body, null) { Status = EntityStatus.Approved };
                    comment.EntityTags.Add(new EntityTag(new MarketTag((string)visitor.Market.MarketId), null, null));
                    CommentHandler.Instance.AddComment(comment);
                }
                // Each item links to its wine's page, read from the catalog, whose licence check refuses.
                Assert.Throws<LicenseException>(() => service.GetSyndicationFeed("mostrecentcomments", "atom"));
            }
        }
    }
}
