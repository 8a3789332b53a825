using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Commerce.Tests.Part015;
using EPiServer;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Reporting;
using EPiServer.Commerce.Reporting.Order;
using EPiServer.Commerce.Reporting.Order.ReportingModels;
using EPiServer.Commerce.Reporting.ScheduledJobs.Internal;
using EPiServer.Framework.Initialization;
using EPiServer.Framework.Localization;
using Mediachase.BusinessFoundation.Data.Initialization;
using Mediachase.Commerce;
using Mediachase.Commerce.Initialization;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace Commerce.Tests.Part004
{
    /// <summary>
    /// The subscription report job on the database stand-in: the payment plans created in the period are found
    /// through the order search service and published as a zipped CSV under "SubscriptionReportings"; the job answers
    /// its text from part 004's language file.
    /// </summary>
    [Collection("ServiceLocator")]
    public class SubscriptionReportTests
    {
        [Fact]
        public void The_subscription_job_publishes_the_line_items_of_the_payment_plans_found_by_the_order_search()
        {
            System.Web.HttpContext.Current = null;
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                { "DatabaseMode", "ReadWrite" },
                { "Commerce:CatalogOptions:AutoConfigure", "false" },
                { "ConnectionStrings:EcfSqlConnection", DatabaseHost.ConnectionString },
                { "ConnectionStrings:CalretecSqlConnection", DatabaseHost.ConnectionString }
            }).Build();
            var engine = new InitializationEngine(new[] { typeof(Mediachase.Data.Provider.DataService).Assembly, typeof(Mediachase.MetaDataPlus.MetaDataContext).Assembly,
                typeof(CommerceInitialization).Assembly, typeof(TriggerInitialization).Assembly, typeof(DatabaseHost).Assembly, typeof(ReportingOptions).Assembly },
                HostType.WebApplication, configuration);
            engine.Initialize();
            try
            {
                var locator = engine.Locate.Advanced;
                var first = "SUB" + Guid.NewGuid().ToString("N").Substring(0, 8);
                var second = "SUB" + Guid.NewGuid().ToString("N").Substring(0, 8);
                var market = new MarketImpl(new MarketId("S" + Guid.NewGuid().ToString("N").Substring(0, 6))) { MarketName = "Subscriptions", MarketDescription = "Subscriptions", DefaultCurrency = new Currency("USD"), DefaultLanguage = CultureInfo.GetCultureInfo("en"), IsEnabled = true };
                market.CurrenciesCollection.Add(new Currency("USD"));
                locator.GetInstance<IMarketService>().CreateMarket(market);
                var firstPlan = SavePlan(locator.GetInstance<IOrderRepository>(), locator.GetInstance<IOrderGroupFactory>(), market, first, 3, 12m);
                SavePlan(locator.GetInstance<IOrderRepository>(), locator.GetInstance<IOrderGroupFactory>(), market, second, 1, 40m);
                // Payment plans that other tests saved without a market (a site's carts always have one) are given this one.
                using (var connection = new SqlConnection(DatabaseHost.ConnectionString))
                {
                    connection.Open();
                    var command = new SqlCommand("update OrderGroup set MarketId = @Market, BillingCurrency = 'USD' where (MarketId is null or MarketId = '') " +
                        "and OrderGroupId in (select ObjectId from OrderGroup_PaymentPlan)", connection);
                    command.Parameters.AddWithValue("@Market", market.MarketId.Value);
                    command.ExecuteNonQuery();
                }

                var job = new CollectReportingSubscriptionJob(locator.GetInstance<LocalizationService>(), locator.GetInstance<IReportingService>(), new ReportingTimeRangeOptions());
                Assert.Equal("The subscription reports were exported.", job.Execute());

                var report = locator.GetInstance<IContentLoader>().GetChildren<ReportingMediaData>(CommerceReportingFolder.SubscriptionReportingRoot)
                    .Single(r => r.Name.StartsWith("SubscriptionData-from-" + DateTime.UtcNow.AddDays(-90).Date.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture)));
                string[] lines;
                using (var zip = new ZipArchive(report.BinaryData.OpenRead(), ZipArchiveMode.Read))
                using (var reader = new StreamReader(Assert.Single(zip.Entries).Open()))
                {
                    lines = reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                }
                Assert.Equal(LineItemSubscriptionReportingModel.GetSubscriptionCSVHeader(), lines[0]);
                var mine = lines.Skip(1).Select(l => l.Split(',')).Where(cells => cells[1] == first || cells[1] == second).ToList();
                Assert.Equal(new[] { first, second }, mine.Select(cells => cells[1]));
                Assert.Equal(firstPlan.ToString(), mine[0][9]);
                Assert.Equal(3m, decimal.Parse(mine[0][4]));
            }
            finally
            {
                engine.Uninitialize();
            }
        }

        private static int SavePlan(IOrderRepository repository, IOrderGroupFactory factory, IMarket market, string code, decimal quantity, decimal price)
        {
            var cart = repository.Create<ICart>(Guid.NewGuid(), Cart.DefaultName);
            cart.MarketId = market.MarketId;
            cart.Currency = market.DefaultCurrency;
            var form = cart.GetFirstForm() ?? factory.CreateOrderForm(cart);
            if (!cart.Forms.Contains(form))
                cart.Forms.Add(form);
            var shipment = factory.CreateShipment(cart);
            cart.AddShipment(form, shipment);
            var item = factory.CreateLineItem(code, cart);
            item.Quantity = quantity;
            item.PlacedPrice = price;
            cart.AddLineItem(shipment, item);
            repository.Save(cart);
            return repository.SaveAsPaymentPlan(cart).OrderGroupId;
        }
    }
}
