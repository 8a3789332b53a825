using System;
using System.Linq;
using EPiServer;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.DataAnnotations;
using Xunit;

namespace Commerce.Tests.Part001
{
    // The storefront's page types are the classes marked [ContentType]; the host's scan of the
    // loaded assemblies registers each one under its class name and GUID.
    public class PageTypeTests
    {
        [Fact]
        public void TheHostsContentTypeScanRegistersEveryWelvoriaPageType()
        {
            var repository = new ContentTypeRepository();
            var pageTypes = typeof(HomePage).Assembly.GetTypes().Where(t => t.IsDefined(typeof(ContentTypeAttribute), false)).ToList();
            Assert.Equal(23, pageTypes.Count);
            foreach (Type pageType in pageTypes)
            {
                ContentType contentType = repository.Load(pageType.Name);
                Assert.Equal(pageType, contentType.ModelType);
                Assert.True(typeof(PageData).IsAssignableFrom(pageType));
            }

            Assert.Equal(new Guid("760F8E27-E362-49EE-BFAC-4FE32E1C4EFB"), repository.Load("HomePage").GUID);
            var home = DataFactory.Instance.GetDefault<HomePage>(ContentReference.RootPage);
            Assert.Equal(repository.Load("HomePage").ID, home.ContentTypeID);
        }
    }
}
