using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using EPiServer.Business.Commerce.Welvoria;
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.Mail.Sources.Internal;
using Xunit;

namespace Commerce.Tests.Part001
{
    // The request set up here must not be seen by tests that start the host's services meanwhile.
    [Collection("ServiceLocator")]
    public class NewsletterServiceTests : IDisposable
    {
        public NewsletterServiceTests()
        {
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current,
                new HttpSessionStateContainer("test", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
        }

        public void Dispose()
        {
            HttpContext.Current = null;
        }

        private static string SignUp(string email, string captchaShown, string captchaTyped)
        {
            HttpContext.Current.Session["captcha"] = captchaShown;
            var result = new NewsletterService().RegisterEmail(email: email, secureText: captchaTyped);
            return result.IsSuccess + " " + result.Message;
        }

        [Fact]
        public void SignsUpAddressesWithTheCaptchaHeldInTheSession()
        {
            Assert.Equal("True NewsletterOtherCase", SignUp("anna@example.com", "Xy7Q2", "xy7q2"));
            Assert.Equal("True NewsletterOtherCase", SignUp("bo@example.org", "K9PL3", "K9PL3"));

            var list = new Source().GetRecipientContainer("Newsletter");
            Assert.True(list.ContainEmail("anna@example.com"));
            Assert.True(list.ContainEmail("bo@example.org"));
            // The code is used up by the first attempt.
            Assert.Null(HttpContext.Current.Session["captcha"]);
        }

        [Fact]
        public void RefusesABadAddressOrAWrongCode()
        {
            Assert.Equal("False " + ServiceMessage.NewsletterInvalidEmail, SignUp("not an address", "Q1W2E", "Q1W2E"));
            Assert.Equal("False " + ServiceMessage.NewsletterInvalidEmail, SignUp("eve@example", "Q1W2E", "Q1W2E"));
            Assert.Equal("False " + ServiceMessage.NewsletterInvalidSecureCode, SignUp("eve@example.com", "Q1W2E", "Q1W2F"));
            Assert.Equal("False " + ServiceMessage.NewsletterInvalidSecureCode, SignUp("eve@example.com", "", ""));
            var list = new Source().GetRecipientContainer("Newsletter");
            Assert.True(list == null || !list.ContainEmail("eve@example.com"));
        }
    }
}
