using System;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.DynamicEntities;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.Common.Comments;
using EPiServer.Common.Queries;
using EPiServer.Common.Reporting;
using EPiServer.Common.Security;
using EPiServer.Common.Settings;
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;
using Xunit;
using HostComment = EPiServer.Common.Comments.Comment;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// A signed-in member posts, reports and deletes reviews through the recent-reviews service, behind the anti-forgery
    /// token of the session; a posted review's wine is read from the catalog, whose licence check refuses it.
    /// </summary>
    [Collection("ServiceLocator")]
    public class ReviewPostTests
    {
        [Fact]
        public void AReviewNeedsAHeaderAndABodyAndItsWineIsReadFromTheCatalogWhichRefusesIt()
        {
            string suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            using (new StorefrontVisitor(host, "rita" + suffix))
            {
                // The member, known to the customer membership provider, as the back office's tests make it System.Web's.
                Part007.CustomerMembershipTests.UseCustomerProviders();
                Membership.CreateUser("rita" + suffix, "secret1", "rita" + suffix + "@example.com");
                var pageId = Guid.NewGuid();
                var service = new RecentReviewsService();
                string blankMessage = ServiceLocator.Current.GetInstance<LocalizationService>().GetString("/Welvoria/RecentReviews/Error/HeaderOrBodyIsBlank");
                HttpContext.Current.Request.Cookies.Add(new HttpCookie("AntiForgery", AntiForgeryHelper.Instance.GenerateTokenKey()));

                var noHeader = service.PostComment("7301", pageId, "  ", "Round and dry.");
                Assert.False(noHeader.IsSuccess);
                Assert.Equal(blankMessage, noHeader.Message);
                HttpContext.Current.Request.Cookies.Set(new HttpCookie("AntiForgery", noHeader.TokenKey));
                var noBody = service.PostComment("7302", pageId, "Fine", null);
                Assert.False(noBody.IsSuccess);
                Assert.Equal(blankMessage, noBody.Message);

                HttpContext.Current.Request.Cookies.Set(new HttpCookie("AntiForgery", noBody.TokenKey));
                Assert.Throws<LicenseException>(() => service.PostComment("7301", pageId, "Fine", "Round and dry."));
                var reviews = new CommentQuery { Created = new DateTimeCriterion() };
                Assert.DoesNotContain(CommentHandler.Instance.GetQueryResult(reviews),
                    c => c.CommentedEntity.GetEntity() == ProductEntityHandler.Instance.GetEntity(pageId, 7301));
            }
        }

        [Fact]
        public void AMemberReportsAnothersReviewNotItsOwnAndDeletesItsOwnOnly()
        {
            string suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            using (new StorefrontVisitor(host, "rita" + suffix))
            {
                Part007.CustomerMembershipTests.UseCustomerProviders();
                var entity = ProductEntityHandler.Instance.GetEntity(Guid.NewGuid(), 7303);
                var reviews = new IComment[2];
                foreach (var (index, name) in new[] { (0, "rita"), (1, "sam") })
                {
                    Membership.CreateUser(name + suffix, "secret1", name + suffix + "@example.com");
                    var author = new UserAuthor(DefaultSecurity.GetUserByUserName(name + suffix));
                    reviews[index] = CommentHandler.Instance.AddComment(new HostComment(entity, "Header", "By " + name, author));
                }
                var service = new RecentReviewsService();
                HttpContext.Current.Request.Cookies.Add(new HttpCookie("AntiForgery", AntiForgeryHelper.Instance.GenerateTokenKey()));
                Func<Func<RecentReviewsResult>, bool> call = run =>
                {
                    var result = run();
                    HttpContext.Current.Request.Cookies.Set(new HttpCookie("AntiForgery", result.TokenKey));
                    return result.IsSuccess;
                };

                Assert.True(call(() => service.ReportReview(reviews[1].ID, "Spam")));
                Assert.True(ReportHandler.Instance.IsReported(reviews[1]));
                Assert.False(call(() => service.ReportReview(reviews[0].ID, "Mine")));
                Assert.False(ReportHandler.Instance.IsReported(reviews[0]));

                Assert.False(call(() => service.DeleteReview(reviews[1].ID)));
                Assert.NotNull(CommentHandler.Instance.GetComment(reviews[1].ID));
                Assert.True(call(() => service.DeleteReview(reviews[0].ID)));
                Assert.Null(CommentHandler.Instance.GetComment(reviews[0].ID));
                Assert.False(call(() => service.DeleteReview(reviews[0].ID)));
                CommentHandler.Instance.RemoveComment(reviews[1]);
            }
        }
    }
}
