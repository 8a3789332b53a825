using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web;
using EPiServer.Business.Commerce.Welvoria.Services;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Website;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Xunit;

namespace Commerce.Tests.Part001
{
    // The compare list lives in the request's cookie, written by the web site's CommonHelper.
    [Collection("HttpContext")]
    public class CompareProductServiceTests : IDisposable, ILanguageManager, ICommonHelper, ICatalogContext, IMetaHelper
    {
        private static readonly string[] Codes = { "w1", "w2", "w3", "w4", "w5", "c1" };
        private readonly CompareProductService _service;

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
            _service = new CompareProductService(this, this, this, this);
        }

        public void Dispose()
        {
            HttpContext.Current = null;
        }

        [Fact]
        public void KeepsAtMostFourProductsOfAMetaClass()
        {
            foreach (var code in Codes.Take(4))
            {
                Assert.True(_service.AddToCompareList(code).IsSuccess);
            }
            Assert.True(_service.AddToCompareList("w2").IsSuccess);

            var refused = _service.AddToCompareList("w5");
            Assert.False(refused.IsSuccess);
            Assert.Equal("/Welvoria/Service/MaximumReached 4", refused.Message);
            Assert.False(_service.IsInCompareList("w5").IsSuccess);
            Assert.True(_service.AddToCompareList("c1").IsSuccess);

            Assert.True(_service.RemoveFromCompareList("w2").IsSuccess);
            Assert.True(_service.AddToCompareList("w5").IsSuccess);
            Assert.Equal(new[] { 1, 3, 4, 5 }, CommonHelper.GetCompareProductsIds("Wine").OrderBy(id => id));
        }

        [Fact]
        public void RefusesAnEmptyOrUnknownCode()
        {
            Assert.Equal("/Welvoria/Service/NoSuchProduct", _service.AddToCompareList("").Message);
            Assert.False(_service.AddToCompareList("nope").IsSuccess);
            Assert.Empty(CommonHelper.GetCompareMetaClasses());
        }

        public string Translate(string key)
        {
            return key.EndsWith("MaximumReached") ? key + " {0}" : key;
        }

        public int SetCompareCookie(string productId, string mcId)
        {
            return CommonHelper.SetCompareCookie(productId, mcId);
        }

        public int RemoveProductFromCookie(string productId, string mcId)
        {
            return CommonHelper.RemoveProductFromCookie(productId, mcId);
        }

        public IList<int> GetCompareProductsIds(string mcId)
        {
            return CommonHelper.GetCompareProductsIds(mcId);
        }

        public int GetCompareProductsAmount(string mcId)
        {
            return CommonHelper.GetCompareProductsAmount(mcId);
        }

        public Entry GetCatalogEntry(string code)
        {
            int index = Array.IndexOf(Codes, code);
            return index < 0 ? null : new Entry { ID = code, CatalogEntryId = index + 1, MetaClassId = code[0] == 'w' ? 1 : 2 };
        }

        public MetaDataContext MetadataContext { get; set; }

        // Meta class 1 is "Wine", 2 "Cheese"; a meta class is only ever loaded from the database, so its name is set here.
        public MetaClass LoadMetaClassCached(MetaDataContext context, int metaClassId)
        {
            var metaClass = (MetaClass)FormatterServices.GetUninitializedObject(typeof(MetaClass));
            typeof(MetaClass).GetField("<Name>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(metaClass, metaClassId == 1 ? "Wine" : "Cheese");
            return metaClass;
        }
    }
}
