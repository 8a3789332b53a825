using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using EPiServer.Commerce.ODP;
using EPiServer.Data.Dynamic;
using EPiServer.Framework.Localization;
using EPiServer.Web;
using Mediachase.Commerce;
using Mediachase.Commerce.Markets;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Xunit;

namespace Commerce.Tests.Part023
{
    public class ExportJobTests
    {
        /// <summary>Stands in for the markets kept in the database: the market US.</summary>
        internal class OneMarket : IMarketService
        {
            public IEnumerable<IMarket> GetAllMarkets() => new[] { new MarketImpl(new MarketId("US")) };
            public IMarket GetMarket(MarketId marketId) => GetAllMarkets().FirstOrDefault(m => m.MarketId == marketId);
            public void CreateMarket(IMarket market) { }
            public void UpdateMarket(IMarket market) { }
            public void DeleteMarket(MarketId marketId) { }
        }

        private static ODPExportJob Job(ODPJobOptions options, out InMemoryCustomerExporter customers, out InMemoryOrderExporter orders)
        {
            var provider = CustomerExportTests.Services(options);
            customers = ActivatorUtilities.CreateInstance<InMemoryCustomerExporter>(provider);
            return new ODPExportJob(new SiteDefinitionRepository(), options, LocalizationService.Current, null, new OneMarket(),
                provider.GetRequiredService<ILogger<ODPExportJob>>(), orders = new InMemoryOrderExporter(options, new OneMarket(), provider), customers, provider.GetRequiredService<IHttpClientFactory>(), new DynamicDataStoreFactory());
        }

        [Fact]
        public void TheFirstRunExportsAllCustomersAndTheNextOnlyThoseChangedSince()
        {
            var marketKey = OdpServers.NewMarketKey();
            var job = Job(new ODPJobOptions { MarketKeys = { marketKey }, ExportCatalog = false }, out var customers, out var orders);
            var ann = InMemoryCustomerExporter.Contact("Ann", "Lee", "ann@example.com");
            customers.Contacts.Add(ann);
            customers.Modified[ann] = DateTime.Now.AddDays(-1);
            // The orders follow the customers, whose export creates the identifier the order events carry.
            orders.Orders.Add(InMemoryOrderExporter.Order("PO-1", ann.PrimaryKeyId.Value, ("SKU-1", 1m, 10m)));

            job.Execute();
            var bob = InMemoryCustomerExporter.Contact("Bob", "Ray", "bob@example.com");
            customers.Contacts.Add(bob);
            customers.Modified[bob] = DateTime.Now;
            System.Threading.Thread.Sleep(5);
            job.Execute();

            var files = OdpServers.ReadFiles(marketKey.TrackingId, out _);
            Assert.Equal(2, files.Count);
            Assert.Contains("\"Ann\"", files[0]);
            Assert.DoesNotContain("\"Bob\"", files[0]);
            Assert.DoesNotContain("\"Ann\"", files[1]);
            Assert.Contains("\"Bob\"", files[1]);
        }

        [Fact]
        public void ARunWhoseDeltaExportReportsFailedItemsLeavesTheWindowForTheNextRun()
        {
            var job = Job(new ODPJobOptions { MarketKeys = { OdpServers.NewMarketKey() }, ExportCatalog = false, ExportCustomers = false }, out _, out var orders);
            job.Execute();
            // With no customers' export the platform does not know the order event's identifier and refuses the order.
            orders.Orders.Add(InMemoryOrderExporter.Order("PO-1", Guid.NewGuid(), ("SKU-1", 1m, 10m)));
            System.Threading.Thread.Sleep(5);

            var failed = Assert.Throws<InvalidOperationException>(() => job.Execute());
            var again = Assert.Throws<InvalidOperationException>(() => job.Execute());

            Assert.Contains("1 items exported fail", failed.Message);
            Assert.Equal(failed.Message, again.Message);
        }

        [Fact]
        public void MissingSettingsAndUnknownMarketsFailTheJobWithTheirMessages()
        {
            var noEndpoint = OdpServers.NewMarketKey();
            noEndpoint.EndpointUrl = null;
            var unknownMarket = OdpServers.NewMarketKey();
            unknownMarket.MarketIds = new List<string> { "XX" };
            unknownMarket.TrackingId = "";
            var job = Job(new ODPJobOptions { MarketKeys = { noEndpoint, unknownMarket } }, out _, out _);

            var error = Assert.Throws<ConfigurationErrorsException>(() => job.Execute());

            Assert.Equal(new[] { "Market US has no endpoint URL.", "Market XX does not exist.", "Market XX has no tracking id." }, error.Message.Split('\n'));
        }
    }
}
