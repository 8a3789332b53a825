using System;
using System.Linq;
using System.Reflection;
using EPiServer;
using EPiServer.Business.Commerce.UI.Edit.CatalogNodeBrowser.SpecializedProperties;
using EPiServer.Business.Commerce.UI.Edit.ProductPicker.SpecializedProperties;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.DataAnnotations;
using Xunit;

namespace Commerce.Tests.Part001
{
    // The storefront's page types are the classes marked [ContentType]; the host's scan of the
    // loaded assemblies registers each one under its class name and GUID, with its properties.
    public class PageTypeTests
    {
        [Fact]
        public void TheHostsContentTypeScanRegistersEveryWelvoriaPageType()
        {
            var repository = new ContentTypeRepository();
            var pageTypes = typeof(HomePage).Assembly.GetTypes().Where(t => t.IsDefined(typeof(ContentTypeAttribute), false)).ToList();
            Assert.Equal(23, pageTypes.Count);
            Assert.All(pageTypes, t => Assert.Equal(typeof(HomePage).Namespace, t.Namespace));
            foreach (Type pageType in pageTypes)
            {
                ContentType contentType = repository.Load(pageType.Name);
                var attribute = pageType.GetCustomAttribute<ContentTypeAttribute>();
                Assert.Equal(pageType, contentType.ModelType);
                Assert.True(typeof(PageData).IsAssignableFrom(pageType));
                Assert.Equal(new Guid(attribute.GUID), contentType.GUID);
                Assert.Equal(attribute.DisplayName, contentType.DisplayName);
                Assert.Equal("Welvoria", contentType.GroupName);
            }
            Assert.Equal(23, pageTypes.Select(t => repository.Load(t.Name).GUID).Distinct().Count());

            Assert.Equal(new Guid("760F8E27-E362-49EE-BFAC-4FE32E1C4EFB"), repository.Load("HomePage").GUID);
            var home = DataFactory.Instance.GetDefault<HomePage>(ContentReference.RootPage);
            Assert.Equal(repository.Load("HomePage").ID, home.ContentTypeID);
        }

        [Fact]
        public void APageTypesPropertiesAreRegisteredWithTheirTabOrderLanguageSearchAndBackingType()
        {
            var repository = new ContentTypeRepository();
            var home = repository.Load("HomePage").PropertyDefinitions;
            Assert.Equal(new[] { "AboutUsPageLink", "DeliveriesPageLink", "CorporatePageLink" }, home.Take(3).Select(d => d.Name));
            var favourite = home.Single(d => d.Name == "FirstFavouriteProduct");
            Assert.Equal(typeof(ProductPickerProperty), favourite.BackingType);
            Assert.Equal(new object[] { "First Favourite Product", "Favourite Products", 7, true, false },
                new object[] { favourite.EditCaption, favourite.TabName, favourite.FieldOrder, favourite.LanguageSpecific, favourite.Searchable });
            var about = home.Single(d => d.Name == "AboutUsPageLink");
            Assert.Equal(typeof(PageReference), about.Type);
            Assert.False(about.LanguageSpecific);

            var body = repository.Load("StandardPage").PropertyDefinitions.Single(d => d.Name == "MainBody");
            Assert.True(body.Searchable && body.LanguageSpecific && body.DisplayEditUI);
            Assert.Equal(typeof(XhtmlString), body.Type);

            // The product listing's node: picked in the node browser; its name is kept out of the editor.
            var listing = repository.Load("ProductListingPage");
            Assert.Equal(1100, listing.SortOrder);
            var node = listing.PropertyDefinitions.Single(d => d.Name == "CatalogNode");
            Assert.Equal(typeof(CatalogNodeBrowserProperty), node.BackingType);
            Assert.Equal("CatalogNode", node.UIHint);
            Assert.False(listing.PropertyDefinitions.Single(d => d.Name == "NodeName").DisplayEditUI);
            Assert.DoesNotContain(listing.PropertyDefinitions, d => d.Name == "IsSearchable");
        }
    }
}
