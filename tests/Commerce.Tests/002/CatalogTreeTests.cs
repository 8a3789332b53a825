using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Web.Mvc;
using Commerce.Tests.Part012;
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

namespace Commerce.Tests.Part002
{
    /// <summary>
    /// The catalog tree as the edit UI reads it (the criterion editor's node list, the REST store), from a catalog
    /// system kept in memory, with the host started as the program starts it.
    /// </summary>
    [Collection("ServiceLocator")]
    public class CatalogTreeTests : IDisposable
    {
        /// <summary>Catalogs, nodes and entries for the catalog system calls the edit UI makes.</summary>
        private class MemoryCatalog : RealProxy
        {
            public readonly CatalogDto Catalogs = new CatalogDto();
            public readonly List<CatalogNode> Nodes = new List<CatalogNode>();
            public readonly CatalogEntryDto Entries = new CatalogEntryDto();
            public readonly Dictionary<int, int> EntryNodes = new Dictionary<int, int>();

            public MemoryCatalog() : base(typeof(ICatalogSystem)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result;
                switch (call.MethodName + "/" + call.ArgCount)
                {
                    case "GetCatalogDto/0":
                    case "GetCatalogDto/1":
                        result = Catalogs;
                        break;
                    case "GetCatalogNodes/1":
                    case "GetCatalogNodes/2":
                        result = new CatalogNodes { CatalogNode = Nodes.Where(n => n.CatalogId == (int)call.InArgs[0]).ToArray() };
                        break;
                    case "GetCatalogNode/1":
                        result = Nodes.Single(n => n.CatalogNodeId == (int)call.InArgs[0]);
                        break;
                    case "GetCatalogEntryByUriDto/2":
                        result = EntryDto(row => row.GetCatalogItemSeoRows().Any(seo => seo.Uri == (string)call.InArgs[0]));
                        break;
                    case "GetCatalogEntryDto/1":
                    case "GetCatalogEntryDto/2":
                        result = EntryDto(row => row.Code == (string)call.InArgs[0]);
                        break;
                    case "GetCatalogEntriesDto/2":
                        var dto = new CatalogEntryDto();
                        foreach (var row in Entries.CatalogEntry.Cast<CatalogEntryDto.CatalogEntryRow>().Where(r => EntryNodes[r.CatalogEntryId] == (int)call.InArgs[1]))
                        {
                            dto.CatalogEntry.ImportRow(row);
                        }
                        result = dto;
                        break;
                    default:
                        throw new NotSupportedException(call.MethodName);
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }

            private CatalogEntryDto EntryDto(Func<CatalogEntryDto.CatalogEntryRow, bool> match)
            {
                var dto = new CatalogEntryDto();
                foreach (var row in Entries.CatalogEntry.Cast<CatalogEntryDto.CatalogEntryRow>().Where(match))
                {
                    dto.CatalogEntry.ImportRow(row);
                    foreach (var seo in row.GetCatalogItemSeoRows())
                    {
                        dto.CatalogItemSeo.ImportRow(seo);
                    }
                }
                return dto;
            }

            public void AddSeo(int entryId, string language, string uri)
            {
                var seo = Entries.CatalogItemSeo.NewCatalogItemSeoRow();
                seo.CatalogEntryId = entryId;
                seo.LanguageCode = language;
                seo.Uri = uri;
                Entries.CatalogItemSeo.Rows.Add(seo);
            }

            public void AddCatalog(int id, string name, bool active)
            {
                var row = Catalogs.Catalog.NewCatalogRow();
                row.CatalogId = id;
                row.Name = name;
                row.IsActive = active;
                row.StartDate = DateTime.UtcNow.AddDays(-1);
                row.EndDate = DateTime.UtcNow.AddDays(1);
                Catalogs.Catalog.AddCatalogRow(row);
            }

            public void AddNode(int catalogId, int id, int parentId, string name, bool active)
            {
                Nodes.Add(new CatalogNode { CatalogId = catalogId, CatalogNodeId = id, ParentNodeId = parentId, ID = name.ToLowerInvariant(), Name = name, IsActive = active, StartDate = DateTime.UtcNow.AddDays(-1), EndDate = DateTime.UtcNow.AddDays(1) });
            }

            public void AddEntry(int nodeId, int id, string code)
            {
                var row = Entries.CatalogEntry.NewCatalogEntryRow();
                row.CatalogEntryId = id;
                row.CatalogId = Nodes.Single(n => n.CatalogNodeId == nodeId).CatalogId;
                row.Code = code;
                row.Name = code.ToUpperInvariant();
                row.ContentGuid = Guid.NewGuid();
                Entries.CatalogEntry.Rows.Add(row);
                EntryNodes[id] = nodeId;
            }
        }

        private readonly InitializationEngine _engine;
        private readonly IServiceLocator _hostLocator;
        private readonly MemoryCatalog _catalog = new MemoryCatalog();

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
            _hostLocator = ServiceLocator.Current;
            ServiceLocator.SetLocator(new OverridingLocator(_hostLocator, new Dictionary<Type, object> { { typeof(ICatalogSystem), _catalog.GetTransparentProxy() } }));
            _catalog.AddCatalog(1, "Wines", true);
            _catalog.AddCatalog(2, "Old/Stock", false);
            _catalog.AddNode(1, 10, 0, "Red/Rose", true);
            _catalog.AddNode(1, 11, 0, "White", false);
            _catalog.AddNode(1, 12, 10, "Bordeaux", true);
            _catalog.AddNode(2, 20, 0, "Sale", true);
        }

        public void Dispose()
        {
            ServiceLocator.SetLocator(_hostLocator);
            _engine.Uninitialize();
        }

        [Fact]
        public void The_product_criterion_lists_available_nodes_of_available_catalogs_until_the_catalog_changes()
        {
            EPiServer.CacheManager.RuntimeCacheRemove("ProductInCartOrWishListController::CatalogNodes");
            var first = (ViewResult)new ProductInCartOrWishListController().Edit("c1", ProductInCartOrWishListController.FromCategory, "1;12", null, null, null);
            var nodes = (List<SelectListItem>)first.ViewData["c1Category"];
            Assert.Equal(new[] { "Wines/RedRose", "Wines/Bordeaux" }, nodes.Select(n => n.Text));
            Assert.Equal("1;12", nodes.Single(n => n.Selected).Value);

            // The list stays cached while the catalog is unchanged, and is read anew once a node is updated.
            _catalog.AddNode(1, 13, 10, "Medoc", true);
            var cached = (ViewResult)new ProductInCartOrWishListController().Edit("c1", ProductInCartOrWishListController.Product, null, "wine", null, null);
            Assert.Equal(2, ((List<SelectListItem>)cached.ViewData["c1Category"]).Count);
            Assert.Equal("wine", cached.ViewData["c1ProductName"]);
            EventContext.Instance.RaiseNodeUpdatedEvent(this, new NodeEventArgs(CatalogSystemEventArgs.UpdatedEventName, null, false));
            var fresh = (ViewResult)new ProductInCartOrWishListController().Edit("c1", ProductInCartOrWishListController.FromCategory, null, null, null, null);
            Assert.Equal(new[] { "Wines/RedRose", "Wines/Bordeaux", "Wines/Medoc" }, ((List<SelectListItem>)fresh.ViewData["c1Category"]).Select(n => n.Text));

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
        public void The_rest_store_returns_catalogs_nodes_and_a_page_of_entries_with_their_total()
        {
            _catalog.AddEntry(12, 100, "margaux");
            _catalog.AddEntry(12, 101, "pauillac");
            _catalog.AddEntry(12, 102, "graves");
            var store = new CommerceStructureStore(null, null);
            var converter = ServiceLocator.Current.GetInstance<ReferenceConverter>();

            var catalogs = Models(store.Get(null, converter.GetRootLink(), null, null, new ItemRange(), "DEFAULT", new[] { "epi.cms.commerce.catalog" }));
            Assert.Equal(new[] { "Wines", "Old/Stock" }, catalogs.Select(c => c.Name));

            var nodes = Models(store.Get(null, catalogs[0].ContentLink, null, null, new ItemRange(), "DEFAULT", new[] { "epi.cms.commerce.catalognode" }));
            Assert.Equal(new[] { "Red/Rose", "White" }, nodes.Select(n => n.Name));
            Assert.Equal("red/rose", nodes[0].Properties["Code"]);
            var below = Models(store.Get(null, nodes[0].ContentLink, null, null, new ItemRange(), "DEFAULT", new[] { "epi.cms.commerce.catalognode" }));
            Assert.Equal("Bordeaux", Assert.Single(below).Name);

            var page = store.Get(null, below[0].ContentLink, null, null, new ItemRange { Start = 1, End = 2 }, "DEFAULT", new[] { "epi.cms.commerce.catalogentry" });
            Assert.Equal(3, page.Range.Total);
            Assert.Equal(new[] { "pauillac", "graves" }, Models(page).Select(e => e.Properties["Code"]));
            Assert.Equal(converter.GetContentLink(101, CatalogContentType.CatalogEntry, 0), Models(page)[0].ContentLink);
            Assert.Throws<ArgumentException>(() => store.Get(null, null, null, "unknown", null, null, null));
        }

        [Fact]
        public void A_product_link_maps_to_its_entry_and_the_entry_to_its_page_in_a_language()
        {
            _catalog.AddEntry(12, 100, "margaux");
            _catalog.AddSeo(100, "en", "wines/margaux.aspx");
            _catalog.AddSeo(100, "sv", "viner/margaux.aspx");
            _catalog.AddEntry(12, 101, "pauillac");

            Assert.Equal("margaux", ProductUrlRewriteModule.GetProductByLink(new UrlBuilder("/viner/margaux.aspx?epslanguage=sv")).Keys.Single());
            var byCode = ProductUrlRewriteModule.GetProductByLink(new UrlBuilder("/?ec=pauillac"));
            Assert.Equal("PAUILLAC", byCode["pauillac"].CatalogEntry[0].Name);
            Assert.Null(ProductUrlRewriteModule.GetProductByLink(new UrlBuilder("/wines/unknown.aspx")));

            var margaux = ProductUrlRewriteModule.GetProductByLink(new UrlBuilder("~/wines/margaux.aspx"))["margaux"].CatalogEntry[0];
            Assert.Equal("~/viner/margaux.aspx", margaux.GetProductViewPage("sv").LinkURL);
            Assert.Equal("~/wines/margaux.aspx", margaux.GetProductViewPage("en").LinkURL);
            Assert.Equal("~/?ec=pauillac", byCode["pauillac"].CatalogEntry[0].GetProductViewPage("en").LinkURL);
        }

        private static List<CommerceStoreModel> Models(RestResult result)
        {
            return ((IEnumerable<CommerceStoreModel>)result.Data).ToList();
        }
    }
}
