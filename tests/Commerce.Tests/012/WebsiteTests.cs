using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Website;
using Mediachase.Commerce.Website.BaseControls;
using Mediachase.Commerce.Website.Controls;
using Xunit;

namespace Commerce.Tests.Part012
{
    [Collection("HttpContext")]
    public class WebsiteTests : IDisposable
    {
        private readonly HttpContext _previous = HttpContext.Current;

        static WebsiteTests()
        {
            // System.Web's cookies read the web configuration, which Mono finds through the application's virtual
            // and physical paths, as a web server sets them.
            if (AppDomain.CurrentDomain.GetData(".appVPath") == null)
            {
                AppDomain.CurrentDomain.SetData(".appVPath", "/");
                AppDomain.CurrentDomain.SetData(".appPath", Path.GetTempPath());
            }
        }

        public void Dispose()
        {
            HttpContext.Current = _previous;
        }

        /// <summary>Starts a request, carrying over the cookies a previous response set.</summary>
        private static HttpContext Request(HttpContext previous = null)
        {
            var context = new HttpContext(new HttpRequest("", "http://localhost/default.aspx", ""), new HttpResponse(new StringWriter()));
            if (previous != null)
            {
                foreach (string name in previous.Response.Cookies.AllKeys)
                {
                    var cookie = previous.Response.Cookies[name];
                    if (cookie.Expires == DateTime.MinValue || cookie.Expires > DateTime.Now)
                        context.Request.Cookies.Add(cookie);
                }
            }
            HttpContext.Current = context;
            return context;
        }

        private static bool IsValidCard(string number)
        {
            var page = new Page();
            var box = new TextBox { ID = "CardNumber", Text = number };
            var validator = new CreditCardValidator { ID = "CardValidator", ControlToValidate = "CardNumber" };
            page.Controls.Add(box);
            page.Controls.Add(validator);
            validator.Validate();
            return validator.IsValid;
        }

        [Fact]
        public void CreditCardValidatorTakesNumbersThatPassTheCheckDigit()
        {
            Assert.True(IsValidCard("4111111111111111"));
            Assert.True(IsValidCard("5500005555555559"));
            Assert.False(IsValidCard("4111111111111112"));
            // Separators between digit groups are refused, even around a good number.
            Assert.False(IsValidCard("4111 1111 1111 1111"));
        }

        [Fact]
        public void CurrencyChosenOnTheSiteIsKeptInACookieForLaterRequests()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
                var first = Request();
                Assert.Equal("GBP", SiteContext.Current.Currency.CurrencyCode);
                Assert.Equal("en-GB", SiteContext.Current.LanguageName);
                Assert.Same(SiteContext.Current, SiteContext.Current);

                SiteContext.Current.Currency = new Mediachase.Commerce.Currency("EUR");

                Request(first);
                Assert.Equal("EUR", SiteContext.Current.Currency.CurrencyCode);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CompareListKeepsProductsPerMetaClassAcrossRequests()
        {
            var first = Request();
            Assert.Equal(1, CommonHelper.SetCompareCookie("12", "Wine"));
            Assert.Equal(2, CommonHelper.SetCompareCookie("15", "Wine"));
            Assert.Equal(2, CommonHelper.SetCompareCookie("12", "Wine"));
            Assert.Equal(1, CommonHelper.SetCompareCookie("7", "Cheese"));

            var second = Request(first);
            Assert.Equal(new List<int> { 12, 15 }, CommonHelper.GetCompareProductsIds("Wine"));
            Assert.Equal(0, CommonHelper.RemoveProductFromCookie("7", "Cheese"));
            Assert.Equal(new[] { "Wine" }, CommonHelper.GetCompareMetaClasses());
            Assert.Null(CommonHelper.GetCompareProducts("Cheese").Entry);

            CommonHelper.ClearCompareCookie();
            Request(second);
            Assert.Equal(0, CommonHelper.GetCompareProductsAmount("Wine"));
        }

        [Fact]
        public void ErrorsReachTheHandlersOfTheirOwnRequestOnly()
        {
            Request();
            var messages = new List<string>();
            ErrorManager.Instance.Error += (sender, e) => messages.Add(e.Message);
            ErrorManager.GenerateError("Coupon expired");

            Request();
            ErrorManager.GenerateError("Not seen");

            Assert.Equal(new[] { "Coupon expired" }, messages);
        }

        [Fact]
        public void StoreResourceManagerReportsAKeyThatNoResourceHolds()
        {
            Request();
            var error = Assert.Throws<MissingManifestResourceException>(() => new StoreResourceManager().GetString("OrderNote_NoSuchPattern"));
            Assert.Contains("OrderNote_NoSuchPattern", error.Message);
        }
    }
}
