using System;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Web;
using EPiServer.Business.Commerce.DynamicEntities;
using EPiServer.Business.Commerce.Services;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Common;
using EPiServer.Common.Comments;
using EPiServer.Common.Tags;
using Mediachase.Commerce.Catalog.Objects;
using Xunit;
using HostComment = EPiServer.Common.Comments.Comment;

namespace Commerce.Tests.Part001
{
    // Reviews are community comments on the product entity of a page and a catalog entry, tagged
    // with the region node and the market they were written in.
    [Collection("HttpContext")]
    public class ReviewTests : IDisposable
    {
        public ReviewTests()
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

        private static IComment AddReview(ProductEntity entity, int catalogNodeId, string marketId, string body, EntityStatus status)
        {
            var comment = new HostComment(entity, "Header", body, null) { Status = status };
            comment.EntityTags.Add(new EntityTag(new CatalogNodeTag(catalogNodeId), null, null));
            comment.EntityTags.Add(new EntityTag(new MarketTag(marketId), null, null));
            return CommentHandler.Instance.AddComment(comment);
        }

        [Fact]
        public void RegionCommentsAreTheNodesApprovedReviewsInTheMarketWithTheirProductLinks()
        {
            var entity = ProductEntityHandler.Instance.GetEntity(Guid.NewGuid(), 7101);
            var first = AddReview(entity, 8101, "US", new string('a', 200), EntityStatus.Approved);
            var second = AddReview(entity, 8101, "US", "Round and dry.", EntityStatus.Approved);
            AddReview(entity, 8101, "SE", "Another market.", EntityStatus.Approved);
            AddReview(entity, 8101, "US", "Waiting for approval.", EntityStatus.Pending);
            AddReview(entity, 8102, "US", "Another region.", EntityStatus.Approved);

            var reviewHelper = new ReviewHelper((pageId, id) => ProductEntityHandler.Instance.GetEntity(pageId, id),
                (id, responseGroup) => new Entry { ID = "wine-" + id }, entry => "/wines/" + entry.ID, url => "http://shop" + url,
                comment => comment.CommentedEntity.GetEntity());
            var result = new RegionCommentController(CommentHandler.Instance, reviewHelper).GetComments(8101, "US", 3);

            Assert.True(result.IsSuccess);
            Assert.Equal(new[] { first.ID, second.ID }, result.Items.Select(r => r.Id).OrderBy(id => id));
            Assert.All(result.Items, r => Assert.Equal("http://shop/wines/wine-7101", r.ProductPageLink));
            Assert.True(result.Items.Single(r => r.Id == first.ID).HtmlBody.Length <= 153);

            // A node id below one finds nothing, without a query.
            Assert.Empty(new RegionCommentController(CommentHandler.Instance, reviewHelper).GetComments(0, "US", 3).Items);
        }

        [Fact]
        public void ProductCommentsAreListedReportedAndKeptFromAnonymousDeletes()
        {
            var pageId = Guid.NewGuid();
            var entity = ProductEntityHandler.Instance.GetEntity(pageId, 7102);
            var first = AddReview(entity, 8103, "US", "Fine.", EntityStatus.Approved);
            var second = AddReview(entity, 8103, "US", "Pending.", EntityStatus.Pending);
            AddReview(ProductEntityHandler.Instance.GetEntity(pageId, 7103), 8103, "US", "Other wine.", EntityStatus.Approved);

            var service = new ProductComment();
            var list = service.GetCommentList(CommentEntityType.Product, "7102", pageId);
            Assert.True(list.IsSuccess);
            Assert.Equal(new[] { first.ID, second.ID }, list.Items.Select(c => c.Id).OrderBy(id => id));
            Assert.False(service.GetCommentList(CommentEntityType.Product, "x", pageId).IsSuccess);

            service.ReportComment(CommentEntityType.Product, first.ID, "Spam");
            Assert.True(service.GetCommentList(CommentEntityType.Product, "7102", pageId).Items.Single(c => c.Id == first.ID).IsReported);

            // Only a signed-in author or administrator may delete.
            service.DeleteComment(CommentEntityType.Product, second.ID);
            Assert.NotNull(CommentHandler.Instance.GetComment(second.ID));
        }
    }
}
