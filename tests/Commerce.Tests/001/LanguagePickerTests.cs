using System;
using System.Collections.Specialized;
using EPiServer;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.Security;
using EPiServer.Web;
using Xunit;

namespace Commerce.Tests.Part001
{
    // The language picker's controller, built from the host's sources as the picker control builds
    // it, offers the page's languages and links to the page in another language.
    public class LanguagePickerTests
    {
        [Fact]
        public void OffersThePagesLanguagesAndLinksToItInTheChosenLanguageKeepingTheQuery()
        {
            Uri siteUrl = SiteDefinition.Current.SiteUrl;
            SiteDefinition.Current.SiteUrl = new Uri("http://shop.example/");
            try
            {
                var page = DataFactory.Instance.GetDefault<StandardPage>(ContentReference.RootPage);
                page.Name = "Wines";
                page.URLSegment = "wines-" + Guid.NewGuid().ToString("N").Substring(0, 6);
                var link = new PageReference(DataFactory.Instance.Save(page, SaveAction.Publish, AccessLevel.NoAccess));
                var controller = new LanguagePickerController(UriSupport.AbsoluteUrlBySettings, EPiServer.Global.UrlRewriteProvider.ConvertToExternal, DataFactory.Instance.GetLanguageBranches);

                Assert.Equal(new[] { page.LanguageID }, controller.GetAllLanguageCodes(link));
                Assert.Empty(controller.GetAllLanguageCodes(PageReference.EmptyReference));

                string absolute = controller.GetAbsoluteLink(link, new NameValueCollection { { "sort", "price" }, { "epslanguage", "en" } }, "sv", "/Templates/Welvoria/Pages/Standard.aspx?id=" + link.ID);
                Assert.StartsWith("http://shop.example/", absolute);
                Assert.Contains(page.URLSegment, absolute);
                Assert.Contains("sort=price", absolute);
                Assert.Contains("epslanguage=sv", absolute);
                Assert.DoesNotContain("epslanguage=en", absolute);
                Assert.Throws<ArgumentNullException>(() => controller.GetPathAndQuery(link, null, "", "/"));
            }
            finally
            {
                SiteDefinition.Current.SiteUrl = siteUrl;
            }
        }
    }
}
