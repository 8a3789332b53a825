using System;
using System.ComponentModel;
using System.Reflection;
using System.Web;
using System.Web.Security;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.DynamicEntities;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.Common.Comments;
using EPiServer.Common.Queries;
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// A signed-in member posts a review of a wine through the recent-reviews service, behind the anti-forgery token of
    /// the session; the wine is read from the catalog, whose licence check refuses it.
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
                typeof(Part007.CustomerMembershipTests).GetMethod("UseCustomerProviders", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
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
    }
}
