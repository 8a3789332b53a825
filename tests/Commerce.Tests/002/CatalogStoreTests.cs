using System;
using System.Collections.Generic;
using System.Linq;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.ContentProviders;
using EPiServer.Business.Commerce.UI.Controllers;
using EPiServer.Business.Commerce.UI.Models.CmoGadget;
using EPiServer.Business.Commerce.UI.Models.Overview;
using EPiServer.Business.Commerce.UI.Rest;
using EPiServer.Business.Commerce.UI.Rest.Models;
using EPiServer.Core;
using EPiServer.Shell.Services.Rest;
using Mediachase.Commerce.Catalog;
using Xunit;

namespace Commerce.Tests.Part002
{
    /// <summary>
    /// Part 002's catalog jobs from the first code past the catalog's licence check: the catalog system that the start-up
    /// builds for a program that is no web application, over a small catalog, read by the catalog tree REST store, the
    /// overview's counts and the campaign monitors' node codes.
    /// </summary>
    [Collection("ServiceLocator")]
    public class CatalogStoreTests : IDisposable
    {
        private readonly CommerceDatabaseHost _host = SmallCatalog.StartHost();
        private readonly SmallCatalog _catalog;

        public CatalogStoreTests()
        {
            _catalog = SmallCatalog.Create(_host);
        }

        public void Dispose()
        {
            _host.Dispose();
        }

        private static string[] Names(RestResult result)
        {
            return ((IEnumerable<CommerceStoreModel>)result.Data).Select(m => m.Name).ToArray();
        }

        [Fact]
        public void The_rest_store_gives_the_catalogs_their_nodes_and_a_page_of_a_nodes_entries()
        {
            var converter = _host.Get<ReferenceConverter>();
            var store = new CommerceStructureStore(null, null, new CommerceContentLoader(converter));
            string[] tree = { "epi.cms.commerce.catalog" }, entries = { "epi.cms.commerce.catalogentry" };

            Assert.Contains(_catalog.Name, Names(store.Get(null, converter.GetRootLink(), null, null, null, "US", tree)));
            var catalog = converter.GetContentLink(_catalog.CatalogId, CatalogContentType.Catalog, 0);
            Assert.Equal(new[] { "Red" }, Names(store.Get(null, catalog, null, null, null, "US", tree)));
            var top = converter.GetContentLink(_catalog.TopNodeId, CatalogContentType.CatalogNode, 0);
            var lower = store.Get(null, top, null, null, null, "US", tree);
            Assert.Equal(new[] { "Rioja" }, Names(lower));
            Assert.Equal(_catalog.SubNodeCode, ((IEnumerable<CommerceStoreModel>)lower.Data).Single().Properties["Code"]);

            // The second of the top node's two entries; the entry found by a search, which the page lacks, comes first.
            var page = store.Get(null, top, null, null, new ItemRange { Start = 1, End = 1 }, "US", entries);
            Assert.Equal(new[] { _catalog.VariationCode }, Names(page));
            Assert.Equal(2, page.Range.Total);
            var found = converter.GetContentLink(_catalog.CrossSellId, CatalogContentType.CatalogEntry, 0);
            page = store.Get(null, top, found, null, new ItemRange { Start = 1, End = 1 }, "US", entries);
            Assert.Equal(new[] { _catalog.CrossSellCode, _catalog.VariationCode }, Names(page));
            Assert.Equal(3, page.Range.Total);
        }

        [Fact]
        public void The_overview_counts_the_entries_and_nodes_of_the_catalogs()
        {
            var before = new Summary();
            SmallCatalog.Create(_host);
            var after = new Summary();
            Assert.Equal(int.Parse(before.EntriesCount) + 3, int.Parse(after.EntriesCount));
            Assert.Equal(int.Parse(before.NodesCount) + 2, int.Parse(after.NodesCount));
        }

        [Fact]
        public void A_view_of_an_entry_is_counted_by_the_monitor_of_a_node_above_it()
        {
            var listener = new System.Net.HttpListener();
            var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/kpi/");
            listener.Start();
            var store = EPiServer.Data.Dynamic.DynamicDataStoreFactory.Instance.GetOrCreateStore(typeof(MonitorData));
            var monitor = new MonitorData { Name = "Red wine views", Code = _catalog.TopNodeId.ToString(), ApplicationKey = "red-" + _catalog.Suffix,
                Url = "http://127.0.0.1:" + port + "/kpi/", Type = CommerceMonitorType.View, IsCategory = true };
            store.Save(monitor);
            try
            {
                var request = listener.GetContextAsync();
                CmoGadgetController.IncreaseView(_catalog.VariationCode);
                Assert.True(request.Wait(TimeSpan.FromSeconds(20)), "no increase was sent");
                string body = new System.IO.StreamReader(request.Result.Request.InputStream).ReadToEnd();
                Assert.Contains("red-" + _catalog.Suffix, body);
            }
            finally
            {
                store.Delete(monitor.Id);
                listener.Stop();
            }
        }
    }
}
