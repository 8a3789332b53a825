using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.SessionState;
using Commerce.Tests.Part015;
using EPiServer.Business.Commerce.Welvoria.HttpModules;
using Mediachase.BusinessFoundation.Data;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The session currency module, through the handler it adds to the application's PostAcquireRequestState, on
    /// requests the test builds: a new session is given the default currency of the common settings, kept in the
    /// visitor's currency cookie; a session already going is left with the visitor's own.
    /// </summary>
    [Collection("ServiceLocator")]
    public class WelvoriaModuleTests
    {
        private static HttpContext Request(bool newSession)
        {
            var context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(context,
                new HttpSessionStateContainer("s", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, newSession, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            return context;
        }

        [Fact]
        public void ANewSessionGetsTheDefaultCurrencyAndAnOngoingOneKeepsItsOwn()
        {
            Part012.WebsiteTests.SetApplicationPaths();
            var culture = Thread.CurrentThread.CurrentCulture;
            using (new DatabaseHost(typeof(DataContext)))
            {
                try
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
                    var module = new WelvoriaModule();
                    var application = new HttpApplication();
                    module.Init(application);
                    MethodInfo postAcquireRequestState = typeof(WelvoriaModule).GetMethod("HttpApplication_PostAcquireRequestState", BindingFlags.Instance | BindingFlags.NonPublic);

                    HttpContext.Current = Request(true);
                    postAcquireRequestState.Invoke(module, new object[] { application, EventArgs.Empty });
                    Assert.Equal("USD", HttpContext.Current.Response.Cookies["currencyCode"].Value);

                    HttpContext.Current = Request(false);
                    HttpContext.Current.Request.Cookies.Add(new HttpCookie("currencyCode", "EUR"));
                    postAcquireRequestState.Invoke(module, new object[] { application, EventArgs.Empty });
                    Assert.DoesNotContain("currencyCode", HttpContext.Current.Response.Cookies.AllKeys);
                    Assert.Equal("EUR", Mediachase.Commerce.Website.SiteContext.Current.CurrencyCode);
                }
                finally
                {
                    HttpContext.Current = null;
                    Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }
    }
}
