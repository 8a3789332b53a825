using System;
using System.ComponentModel;
using System.IO;
using System.Web;
using EPiServer.Business.Commerce.Welvoria.Services;
using Mediachase.Commerce.Website;
using Commerce.Tests.Part010;
using Xunit;

namespace Commerce.Tests.Part001
{
    // The compare list lives in the request's cookie, written by the web site's CommonHelper; its products are looked up
    // through the catalog context, which refuses them without a licence.
    [Collection("HttpContext")]
    public class CompareProductServiceTests : IDisposable, ILanguageManager
    {
        static CompareProductServiceTests()
        {
            // Cookies read the web configuration, which Mono finds through the application's paths.
            if (AppDomain.CurrentDomain.GetData(".appVPath") == null)
            {
                AppDomain.CurrentDomain.SetData(".appVPath", "/");
                AppDomain.CurrentDomain.SetData(".appPath", Path.GetTempPath());
            }
        }

        public CompareProductServiceTests()
        {
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
        }

        public void Dispose()
        {
            HttpContext.Current = null;
        }

        [Fact]
        public void A_product_is_looked_up_through_the_catalog_context_which_refuses_it()
        {
            using (new CommerceDatabaseHost())
            {
                Assert.Throws<LicenseException>(() => new CompareProductService().AddToCompareList("w1"));
                Assert.Empty(CommonHelper.GetCompareMetaClasses());
            }
        }

        [Fact]
        public void RefusesAnEmptyCodeWithoutLookingItUp()
        {
            // No catalog context is given: an empty code is refused before the catalog would be asked.
            var service = new CompareProductService(this, null, null, null);
            Assert.Equal("/Welvoria/Service/NoSuchProduct", service.AddToCompareList("").Message);
            Assert.Empty(CommonHelper.GetCompareMetaClasses());
        }

        public string Translate(string key)
        {
            return key;
        }
    }
}
