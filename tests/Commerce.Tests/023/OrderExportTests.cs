using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using EPiServer.Commerce.ODP;
using EPiServer.Commerce.ODP.Internal;
using EPiServer.Commerce.ODP.Internal.Models;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.Framework.Localization;
using Mediachase.Commerce;
using Mediachase.Commerce.Markets;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Commerce.Tests.Part023
{
    /// <summary>
    /// The order export on purchase orders made in memory (its page read, the exporter's own extension point, reads
    /// <see cref="Orders"/>), sending order events to the data-platform stand-in.
    /// </summary>
    internal sealed class InMemoryOrderExporter : OrderExporter
    {
        /// <summary>Stands in for the tax rates kept in the database: no tax.</summary>
        private class NoTax : ITaxCalculator
        {
            public Money GetSalesTax(ILineItem lineItem, IMarket market, IOrderAddress shippingAddress, Money basePrice) => new Money(0m, basePrice.Currency);
            public Money GetSalesTax(IEnumerable<ILineItem> lineItems, IMarket market, IOrderAddress shippingAddress, Currency currency) => new Money(0m, currency);
            public Money GetShippingTax(ILineItem lineItem, IMarket market, IOrderAddress shippingAddress, Money basePrice) => new Money(0m, basePrice.Currency);
        }

        public InMemoryOrderExporter(ODPJobOptions options, IMarketService markets, IServiceProvider provider)
            : base(options, provider.GetRequiredService<ILogger<OrderExporter>>(), LocalizationService.Current, provider.GetRequiredService<IHttpClientFactory>(), Calculator(markets))
        {
        }

        private static IOrderGroupCalculator Calculator(IMarketService markets)
        {
            var lineItems = new DefaultLineItemCalculator(new NoTax());
            return new DefaultOrderGroupCalculator(new DefaultOrderFormCalculator(new DefaultShippingCalculator(lineItems, new DefaultReturnLineItemCalculator(new NoTax()), new NoTax())), markets);
        }

        public List<IPurchaseOrder> Orders { get; } = new List<IPurchaseOrder>();

        public static IPurchaseOrder Order(string number, Guid customerId, params (string Code, decimal Quantity, decimal Price)[] lines)
        {
            var shipment = new InMemoryShipment();
            foreach (var line in lines)
            {
                shipment.LineItems.Add(new InMemoryLineItem { Code = line.Code, Quantity = line.Quantity, PlacedPrice = line.Price });
            }
            var form = new InMemoryOrderForm();
            form.Shipments.Add(shipment);
            var order = new InMemoryPurchaseOrder { OrderNumber = number, CustomerId = customerId, Currency = new Currency("USD"), MarketId = new MarketId("US") };
            order.Forms.Add(form);
            return order;
        }

        protected override IEnumerable<IPurchaseOrder> GetOrders(DateTime? fromDate, DateTime? toDate, IEnumerable<string> marketIds, int index, int pageSize) =>
            Orders.Where(o => marketIds.Contains(o.MarketId.Value) && (!fromDate.HasValue || (o.Modified >= fromDate && o.Modified <= toDate))).Skip(index).Take(pageSize).ToList();
    }

    public class OrderExportTests
    {
        [Fact]
        public void OrdersGoToThePlatformOnlyOnceItKnowsTheCustomerIdentifier()
        {
            var marketKey = OdpServers.NewMarketKey();
            var options = new ODPJobOptions { MarketKeys = { marketKey }, OrderBatchSize = 1 };
            var exporter = new InMemoryOrderExporter(options, new ExportJobTests.OneMarket(), CustomerExportTests.Services(options));
            exporter.Orders.Add(InMemoryOrderExporter.Order("PO-1", Guid.NewGuid(), ("SKU-1", 2m, 10m)));
            exporter.Orders.Add(InMemoryOrderExporter.Order("PO-2", Guid.NewGuid(), ("SKU-2", 1m, 5m)));

            var refused = exporter.Export(null);
            using (var client = new HttpClient { BaseAddress = new Uri(marketKey.EndpointUrl) })
            {
                client.DefaultRequestHeaders.Add("x-api-key", marketKey.AccessKey);
                client.CreateIdentifier(new CreateIdentifier { Name = "commerce_cloud_id", MergeConfidence = "high" }, null, NullLogger.Instance, out _);
            }
            var sent = exporter.Export(null);

            Assert.Equal(new object[] { 2, 0, "PO-1,PO-2" }, new object[] { refused.ErrorCount, refused.ExportedItemsCount, string.Join(",", refused.ItemsWithErrors) });
            Assert.Equal(new object[] { 0, 2 }, new object[] { sent.ErrorCount, sent.ExportedItemsCount });
        }
    }
}
