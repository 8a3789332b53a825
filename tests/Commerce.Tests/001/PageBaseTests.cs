using System;
using System.IO;
using System.Security.Principal;
using System.Web;
using System.Web.Hosting;
using EPiServer;
using EPiServer.Business.Commerce.Welvoria;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.Security;
using EPiServer.Web;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The base of the my-profile pages: an anonymous visitor is sent to the log-in page that the start page names (else
    /// the forms log-in URL), with the address asked for to come back to; a signed-in member stays.
    /// </summary>
    [Collection("ServiceLocator")]
    public class PageBaseTests
    {
        private static string Request(string user, string query)
        {
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("my-page/", query, new StringWriter()));
            HttpContext.Current.User = new GenericPrincipal(new GenericIdentity(user, user.Length == 0 ? "" : "Forms"), new string[0]);
            new AuthorizedPageBase().ProcessRequest(HttpContext.Current);
            return HttpContext.Current.Response.RedirectLocation;
        }

        [Fact]
        public void AnAnonymousVisitorIsSentToTheLogInPageWithTheAddressToComeBackTo()
        {
            Part012.WebsiteTests.SetApplicationPaths();
            ContentReference startPage = SiteDefinition.Current.StartPage;
            try
            {
                var login = DataFactory.Instance.GetDefault<LoginPage>(ContentReference.RootPage);
                login.Name = "Log in";
                login.LinkURL = "/log-in/";
                var home = DataFactory.Instance.GetDefault<HomePage>(ContentReference.RootPage);
                home.LoginPageLink = new PageReference(DataFactory.Instance.Save(login, SaveAction.Publish, AccessLevel.NoAccess));
                SiteDefinition.Current.StartPage = DataFactory.Instance.Save(home, SaveAction.Publish, AccessLevel.NoAccess);

                string redirect = Request("", "sort=price");
                Assert.StartsWith("/log-in/?ReturnUrl=", redirect);
                Assert.Contains("my-page", HttpUtility.UrlDecode(redirect));
                Assert.Contains("sort=price", HttpUtility.UrlDecode(redirect));
                // A return address already asked for is kept.
                Assert.EndsWith("ReturnUrl=" + HttpUtility.UrlEncode("/wish-list/"), Request("", "ReturnUrl=/wish-list/"));
                Assert.Null(Request("member", ""));
            }
            finally
            {
                SiteDefinition.Current.StartPage = startPage;
                HttpContext.Current = null;
            }
        }
    }
}
