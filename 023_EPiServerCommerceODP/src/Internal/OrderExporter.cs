using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using EPiServer.Commerce.ODP.Internal.Models;
using EPiServer.Commerce.Order;
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.Logging;

namespace EPiServer.Commerce.ODP.Internal
{
    /// <summary>
    /// Sends the purchase orders to the platform as order events, one request per batch of
    /// orders, for each distinct pair of access key and endpoint.
    /// </summary>
    public class OrderExporter : IOrderExporter
    {
        private readonly ODPJobOptions _options;
        private readonly ILogger _logger;
        private readonly LocalizationService _localizationService;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IOrderGroupCalculator _orderGroupCalculator;
        private Injected<IOrderSearchService> _orderSearchService;
        private ExportResult _exportResult;

        public OrderExporter(ODPJobOptions options, ILogger<OrderExporter> logger, LocalizationService localizationService, IHttpClientFactory httpClientFactory, IOrderGroupCalculator orderGroupCalculator)
        {
            _orderGroupCalculator = orderGroupCalculator;
            _options = options;
            _logger = logger;
            _localizationService = localizationService;
            _httpClientFactory = httpClientFactory;
        }

        public ExportResult Export(Action<string> uiNotifier)
        {
            return ExportData(null, null, uiNotifier);
        }

        public ExportResult Export(DateTime fromDate, DateTime toDate, Action<string> uiNotifier)
        {
            return ExportData(fromDate, toDate, uiNotifier);
        }

        private ExportResult ExportData(DateTime? fromDate, DateTime? toDate, Action<string> uiNotifier)
        {
            _exportResult = new ExportResult();
            foreach (var group in _options.MarketKeys.GroupBy(p => (p.AccessKey, p.EndpointUrl)))
            {
                var marketIds = group.SelectMany(x => x.MarketIds ?? new List<string>()).ToList();
                var httpClient = _httpClientFactory.CreateClient();
                httpClient.BaseAddress = new Uri(group.Key.EndpointUrl);
                httpClient.DefaultRequestHeaders.Add("x-api-key", group.Key.AccessKey);

                int index = 0;
                while (true)
                {
                    var orders = GetOrders(fromDate, toDate, marketIds, index, _options.OrderBatchSize).ToList();
                    if (!orders.Any())
                    {
                        break;
                    }

                    uiNotifier?.Invoke(string.Format(_localizationService.GetString("/Commerce/scheduledjobs/odpexportjob/exportingorderbatch", "Exporting orders {0}..."), (index + 1) + " - " + (index + orders.Count)));
                    SendOrders(httpClient, orders);
                    index += _options.OrderBatchSize;
                }
            }
            return _exportResult;
        }

        /// <summary>
        /// Gets one page of the purchase orders of the markets, modified in the window when one is given.
        /// </summary>
        protected virtual IEnumerable<IPurchaseOrder> GetOrders(DateTime? fromDate, DateTime? toDate, IEnumerable<string> marketIds, int index, int pageSize)
        {
            var filter = new OrderSearchFilter
            {
                MarketIds = marketIds,
                StartingIndex = index,
                RecordsToRetrieve = pageSize
            };
            if (fromDate.HasValue && toDate.HasValue)
            {
                filter.ModifiedFrom = fromDate.Value;
                filter.ModifiedTo = toDate.Value;
            }
            return _orderSearchService.Service.FindPurchaseOrders(filter).Orders;
        }

        private void SendOrders(HttpClient httpClient, IList<IPurchaseOrder> orders)
        {
            var events = orders.Select(order => new OrderEvent
            {
                Type = "order",
                Action = "purchase",
                Identifiers = new OrderEventIdentifiers { CommerceCloudId = order.CustomerId.ToString() },
                Data = new OrderEventData
                {
                    Ts = new DateTimeOffset((order.Modified ?? order.Created).ToUniversalTime()).ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture),
                    Order = new OrderEventDataOrder
                    {
                        OrderId = order.OrderNumber,
                        Total = order.GetTotal(_orderGroupCalculator).Amount,
                        Currency = order.Currency.CurrencyCode,
                        Items = order.Forms.SelectMany(f => f.GetAllLineItems()).Select(l => new OrderEventDataOrderItem
                        {
                            ProductId = l.Code,
                            Quantity = l.Quantity,
                            Price = l.PlacedPrice
                        }).ToList()
                    }
                }
            }).ToList();

            try
            {
                var response = httpClient.PostAsync("v3/events", new StringContent(JsonSerializer.Serialize(events), Encoding.UTF8, "application/json")).GetAwaiter().GetResult();
                if (response.IsSuccessStatusCode)
                {
                    _exportResult.Refresh(0, events.Count);
                    return;
                }
                _logger.LogError($"Error sending orders to {response.RequestMessage.RequestUri}: {(int)response.StatusCode}");
            }
            catch (HttpRequestException e)
            {
                _logger.LogError(e, e.Message);
            }
            _exportResult.Refresh(1, 0, orders.Select(o => o.OrderNumber).ToList());
        }
    }
}
