using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using EPiServer;
using EPiServer.Commerce.Reporting;
using EPiServer.Commerce.Reporting.Order;
using EPiServer.Commerce.Reporting.Order.Internal.DataAccess;
using EPiServer.Commerce.Reporting.Order.StoreModels;
using EPiServer.Commerce.Reporting.ScheduledJobs.Internal;
using EPiServer.Framework.Initialization;
using EPiServer.Framework.Localization;
using EPiServer.Web;
using Mediachase.BusinessFoundation.Data.Initialization;
using Mediachase.Commerce.Initialization;
using Mediachase.Data.Provider;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace Commerce.Tests.Part004
{
    /// <summary>
    /// The order report job on the database stand-in: the report data of two orders is written, exported as a
    /// zipped CSV under the "CommerceReportings" folder, and replaced by the next run; the job answers the texts of
    /// part 004's language file. The orders come from a
    /// generator the test hands in, so the job is tested apart from the order tables and order search.
    /// </summary>
    [Collection("ServiceLocator")]
    public class ReportingJobTests
    {
        private sealed class GivenOrders : IReportingDataGenerator
        {
            private readonly IEnumerable<OrderStoreModel> _orders;
            public GivenOrders(IEnumerable<OrderStoreModel> orders) { _orders = orders; }
            public IEnumerable<OrderStoreModel> GenerateOrderReportingData(DateTime fromDate, DateTime toDate) =>
                _orders.Where(o => o.OrderCreated >= fromDate && o.OrderCreated <= toDate);
        }

        private static OrderStoreModel Order(int id, DateTime created, string currency, params (string Code, decimal Quantity, decimal Price)[] lines) => new OrderStoreModel
        {
            OrderGroupId = id, OrderNumber = "PO" + id, Currency = currency, CustomerId = Guid.NewGuid(), CustomerName = "Customer " + id,
            Status = "Completed", MarketId = "DEFAULT", Site = "", OrderCreated = created, TotalQuantity = lines.Sum(l => l.Quantity),
            SubTotal = lines.Sum(l => l.Quantity * l.Price), Total = lines.Sum(l => l.Quantity * l.Price) + 5, ShippingTotal = 5,
            LineItems = lines.Select((l, i) => new LineItemStoreModel
            {
                LineItemId = id * 10 + i, LineItemCode = l.Code, DisplayName = l.Code, PlacedPrice = l.Price, Quantity = l.Quantity,
                ExtendedPrice = l.Quantity * l.Price, OrderGroupId = id, OrderCreated = created
            }).ToList()
        };

        [Fact]
        public void The_order_report_job_publishes_a_zipped_csv_of_the_orders_line_items_and_replaces_it_on_the_next_run()
        {
            var port = Environment.GetEnvironmentVariable("SQLSERVER_PORT");
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                { "DatabaseMode", "ReadOnly" },
                { "Commerce:CatalogOptions:AutoConfigure", "false" },
                { "ConnectionStrings:CalretecSqlConnection", "Data Source=127.0.0.1," + (string.IsNullOrEmpty(port) ? "1433" : port) + ";Initial Catalog=Commerce;User ID=sa;Password=sa" }
            }).Build();
            var engine = new InitializationEngine(new[] { typeof(CommerceInitialization).Assembly, typeof(TriggerInitialization).Assembly, typeof(ReportingOptions).Assembly },
                HostType.WebApplication, configuration);
            engine.Initialize();
            try
            {
                var locator = engine.Locate.Advanced;
                var now = DateTime.UtcNow;
                var orders = new[]
                {
                    Order(9001, now.AddDays(-2), "USD", ("SHIRT", 2, 10m), ("HAT", 1, 7.5m)),
                    Order(9002, now.AddDays(-1), "EUR", ("SHOE", 1, 50m)),
                    Order(9003, now.AddDays(-200), "USD", ("OLD", 1, 1m))
                };
                var writer = new ReportingDataWriter(new GivenOrders(orders), null, locator.GetInstance<IConnectionStringHandler>());
                var reportingService = locator.GetInstance<IReportingService>();
                var job = new CollectReportingDataJob(locator.GetInstance<LocalizationService>(), reportingService, new ReportingTimeRangeOptions(), writer);

                job.Execute();
                Assert.Equal("The order data was collected and the order reports were exported.", job.Execute());

                var contentLoader = locator.GetInstance<IContentLoader>();
                var reports = contentLoader.GetChildren<ReportingMediaData>(CommerceReportingFolder.ReportingRoot).ToList();
                var expectedName = "OrderData-from-" + now.AddDays(-90).Date.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) + "-to-" +
                                   now.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) + ".zip";
                var report = Assert.Single(reports, r => r.Name == expectedName);

                string[] lines;
                using (var zip = new ZipArchive(report.BinaryData.OpenRead(), ZipArchiveMode.Read))
                using (var reader = new StreamReader(Assert.Single(zip.Entries).Open()))
                {
                    lines = reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                }
                Assert.Equal(ReportingModelsHeader, lines[0]);
                Assert.Equal(new[] { "SHIRT", "HAT", "SHOE" }, lines.Skip(1).Select(l => l.Split(',')[1]));
                var shirt = lines[1].Split(',');
                Assert.Equal("9001", shirt[9]);
                Assert.Equal("PO9001", shirt[10]);
                Assert.Equal("USD", shirt[8]);

                // Sales by day: one row per day and currency for the stored orders.
                var days = reportingService.GetAggregatedReportingData().ToList();
                Assert.Equal(2, days.Count(d => d.NumberOfOrder == 1 && (d.Currency == "USD" || d.Currency == "EUR")));
                Assert.Equal(27.5m, days.Single(d => d.Currency == "USD").SubTotal);

                writer.DeleteOrderReport(new EPiServer.Commerce.Order.OrderReference(9001, null, Guid.Empty, typeof(EPiServer.Commerce.Order.IPurchaseOrder)));
                writer.DeleteOrderReport(new EPiServer.Commerce.Order.OrderReference(9002, null, Guid.Empty, typeof(EPiServer.Commerce.Order.IPurchaseOrder)));
                Assert.Empty(reportingService.GetAggregatedReportingData());
            }
            finally
            {
                engine.Uninitialize();
            }
        }

        private static readonly string ReportingModelsHeader = EPiServer.Commerce.Reporting.Order.ReportingModels.LineItemReportingModel.GetOrderCSVHeader();

        [Fact]
        public void The_order_report_job_refuses_to_run_without_time_ranges()
        {
            var options = new ReportingTimeRangeOptions();
            options.TimeRangesInDays.Clear();
            var job = new CollectReportingDataJob(new LocalizationService(), null, options, null);

            var error = Assert.Throws<Exception>(() => job.Execute());
            Assert.Equal("No time range is set for the order reports: give TimeRangesInDays at least one number of days.", error.Message);
        }
    }
}
