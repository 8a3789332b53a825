using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using EPiServer;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Business.Commerce.HttpModules;
using EPiServer.Business.Commerce.UI.Controllers;
using EPiServer.Business.Commerce.UI.Rest;
using EPiServer.Business.Commerce.UI.Rest.Models;
using EPiServer.Core;
using EPiServer.Framework.Initialization;
using EPiServer.ServiceLocation;
using EPiServer.Shell.Services.Rest;
using Mediachase.BusinessFoundation.Data.Initialization;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Events;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Initialization;
using Microsoft.Extensions.Configuration;
using Xunit;
using LicenseException = System.ComponentModel.LicenseException;

namespace Commerce.Tests.Part002
{
    /// <summary>
    /// The catalog tree as the edit UI reads it (the criterion editor's node list, the REST store, product links), with
    /// the host started as the program starts it: the catalog context refuses every read without a licence.
    /// </summary>
    [Collection("ServiceLocator")]
    public class CatalogTreeTests : IDisposable
    {
        private readonly InitializationEngine _engine;

        public CatalogTreeTests()
        {
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                { "DatabaseMode", "ReadOnly" },
                { "Commerce:CatalogOptions:AutoConfigure", "false" }
            }).Build();
            _engine = new InitializationEngine(new[] { typeof(CommerceInitialization).Assembly, typeof(TriggerInitialization).Assembly, typeof(OverviewController).Assembly },
                HostType.WebApplication, configuration);
            _engine.Initialize();
        }

        public void Dispose()
        {
            _engine.Uninitialize();
        }

        [Fact]
        public void The_product_criterion_cannot_list_the_catalog_nodes_and_a_catalog_change_drops_the_cached_entries()
        {
            EPiServer.CacheManager.RuntimeCacheRemove("ProductInCartOrWishListController::CatalogNodes");
            // The node list is read through the catalog context, which no licence lets through.
            Assert.Throws<LicenseException>(() => new ProductInCartOrWishListController().Edit("c1", ProductInCartOrWishListController.FromCategory, "1;12", null, null, null));

            // An entry update drops the cached entries and keeps the rest of the catalog cache.
            var entryKey = CatalogCache.CreateCacheKey("catalogentry", "margaux");
            var nodeKey = CatalogCache.CreateCacheKey("catalognode", "bordeaux");
            CatalogCache.Insert(entryKey, new object(), TimeSpan.FromMinutes(5));
            CatalogCache.Insert(nodeKey, new object(), TimeSpan.FromMinutes(5));
            EventContext.Instance.RaiseEntryUpdatedEvent(this, new EntryEventArgs(CatalogSystemEventArgs.UpdatedEventName, null));
            Assert.Null(CatalogCache.Get(entryKey));
            Assert.NotNull(CatalogCache.Get(nodeKey));
        }

        [Fact]
        public void The_rest_store_rejects_an_unknown_query()
        {
            Assert.Throws<ArgumentException>(() => new CommerceStructureStore(null, null).Get(null, null, null, "unknown", null, null, null));
        }

        [Fact]
        public void A_product_link_is_looked_up_through_the_catalog_context_which_refuses_it()
        {
            Assert.Throws<LicenseException>(() => ProductUrlRewriteModule.GetProductByLink(new UrlBuilder("/viner/margaux.aspx?epslanguage=sv")));
            Assert.Throws<LicenseException>(() => ProductUrlRewriteModule.GetProductByLink(new UrlBuilder("/?ec=pauillac")));
            // A link with neither a path nor an entry code names no entry, and the catalog is not asked.
            Assert.Null(ProductUrlRewriteModule.GetProductByLink(new UrlBuilder("/")));

            var row = new CatalogEntryDto().CatalogEntry.NewCatalogEntryRow();
            row.Code = "margaux";
            Assert.Throws<LicenseException>(() => row.GetProductViewPage("sv"));
        }
    }
}
