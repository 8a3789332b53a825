using System;
using System.ComponentModel;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.DynamicEntities;
using EPiServer.Business.Commerce.Welvoria.Admin.Plugins;
using EPiServer.Common.Comments;
using Xunit;
using HostComment = EPiServer.Common.Comments.Comment;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The scheduled job that removes the comments whose product entity or catalog entry is gone, run as the host's
    /// scheduler runs it. Each comment's entry is looked up in the catalog, whose licence check refuses it.
    /// </summary>
    [Collection("ServiceLocator")]
    public class RemoveCommentJobTests
    {
        [Fact]
        public void EachCommentsEntryIsLookedUpInTheCatalogWhichRefusesItBeforeAnyIsRemoved()
        {
            using (new CommerceDatabaseHost())
            {
                var pageId = Guid.NewGuid();
                var first = CommentHandler.Instance.AddComment(new HostComment(ProductEntityHandler.Instance.GetEntity(pageId, 7201), "Old", "Gone wine.", null));
                var second = CommentHandler.Instance.AddComment(new HostComment(ProductEntityHandler.Instance.GetEntity(pageId, 7202), "Old", "Gone too.", null));

                Assert.Throws<LicenseException>(() => RemoveCommentJob.Execute());
                Assert.NotNull(CommentHandler.Instance.GetComment(first.ID));
                Assert.NotNull(CommentHandler.Instance.GetComment(second.ID));
                CommentHandler.Instance.RemoveComment(first);
                CommentHandler.Instance.RemoveComment(second);
            }
        }
    }
}
