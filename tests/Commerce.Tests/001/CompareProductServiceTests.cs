using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using EPiServer.Business.Commerce.Welvoria.Services;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Website;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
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

        /// <summary>The catalog's entries by code, as the catalog context would give them past its licence check.</summary>
        private sealed class Catalog : ICatalogContext
        {
            public readonly System.Collections.Generic.Dictionary<string, Entry> Entries = new System.Collections.Generic.Dictionary<string, Entry>();
            public Entry GetCatalogEntry(string code) => Entries.TryGetValue(code, out Entry entry) ? entry : null;
            public MetaDataContext MetadataContext { get => CatalogContext.MetaDataContext; set => CatalogContext.MetaDataContext = value; }
        }

        [Fact]
        public void TheListTakesFourProductsOfAMetaClassAndOthersOfAnotherClassAndRemovesThem()
        {
            using (new CommerceDatabaseHost())
            {
                // The host's start leaves no request; the compare list is the request's cookie.
                HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
                var catalog = new Catalog();
                // Two meta classes that the database holds from its start.
                int wine = MetaClass.Load(CatalogContext.MetaDataContext, "PurchaseOrder").Id;
                int other = MetaClass.Load(CatalogContext.MetaDataContext, "ShoppingCart").Id;
                for (int i = 1; i <= 6; i++)
                {
                    catalog.Entries.Add("w" + i, new Entry { ID = "w" + i, CatalogEntryId = 100 + i, MetaClassId = i == 6 ? other : wine });
                }
                // The service's own cookie and meta-class helpers, with the catalog handed in.
                var helpers = typeof(CompareProductService);
                var service = new CompareProductService(this,
                    (ICommonHelper)Activator.CreateInstance(helpers.GetNestedType("PrivateCommonHelper", BindingFlags.NonPublic), true), catalog,
                    (IMetaHelper)Activator.CreateInstance(helpers.GetNestedType("PrivateMetaHelper", BindingFlags.NonPublic), true));

                for (int i = 1; i <= 4; i++)
                {
                    Assert.True(service.AddToCompareList("w" + i).IsSuccess);
                }
                Assert.True(service.AddToCompareList("w2").IsSuccess);
                var fifth = service.AddToCompareList("w5");
                Assert.False(fifth.IsSuccess);
                Assert.Equal("/Welvoria/Service/MaximumReached", fifth.Message);
                Assert.True(service.AddToCompareList("w6").IsSuccess);
                Assert.Equal(new[] { 101, 102, 103, 104 }, CommonHelper.GetCompareProductsIds("PurchaseOrder"));
                Assert.True(service.IsInCompareList("w6").IsSuccess);
                Assert.False(service.IsInCompareList("w5").IsSuccess);
                Assert.False(service.IsInCompareList("nowhere").IsSuccess);

                Assert.True(service.RemoveFromCompareList("w1").IsSuccess);
                Assert.True(service.AddToCompareList("w5").IsSuccess);
                Assert.Equal(new[] { 102, 103, 104, 105 }, CommonHelper.GetCompareProductsIds("PurchaseOrder"));
                Assert.Equal(new[] { "PurchaseOrder", "ShoppingCart" }, CommonHelper.GetCompareMetaClasses().OrderBy(c => c));
            }
        }

        public string Translate(string key)
        {
            return key;
        }
    }
}
