using System;
using System.IO;
using System.Web;
using Mediachase.Commerce.Website.Helpers;
using Xunit;

namespace Commerce.Tests.Part012
{
    // The coupon code the basket stores with CookieHelper.Set(key, code, true) and the promotion helper reads back
    // with CookieHelper.Get(key, true) on the visitor's next request; an emptied code removes the cookie.
    [Collection("HttpContext")]
    public class CookieHelperTests : IDisposable
    {
        private static HttpContext Request(HttpCookie cookie)
        {
            if (AppDomain.CurrentDomain.GetData(".appVPath") == null)
            {
                AppDomain.CurrentDomain.SetData(".appVPath", "/");
                AppDomain.CurrentDomain.SetData(".appPath", Path.GetTempPath());
            }
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/basket", ""), new HttpResponse(new StringWriter()));
            if (cookie != null)
            {
                HttpContext.Current.Request.Cookies.Add(new HttpCookie(cookie.Name, cookie.Value));
            }
            return HttpContext.Current;
        }

        public void Dispose()
        {
            HttpContext.Current = null;
        }

        [Fact]
        public void ACouponCodeSetEncodedIsReadBackDecodedOnTheNextRequestAndRemoved()
        {
            HttpContext first = Request(null);
            CookieHelper.Set("Coupons_1", "SAVE 10%;RED", true);
            HttpCookie sent = first.Response.Cookies["Coupons_1"];
            Assert.Equal(HttpUtility.UrlEncode("SAVE 10%;RED"), sent.Value);
            // Within the request the cookie set is read back as stored.
            Assert.Equal(sent.Value, CookieHelper.Get("Coupons_1"));

            Request(sent);
            Assert.Equal("SAVE 10%;RED", CookieHelper.Get("Coupons_1", true));
            Assert.Null(CookieHelper.Get("Coupons_2", true));

            CookieHelper.Remove("Coupons_1");
            Assert.True(HttpContext.Current.Response.Cookies["Coupons_1"].Expires < DateTime.Now);
        }
    }
}
