using System.Data;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.Commerce.Reporting.Order.ReportingModels;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using Mediachase.Commerce.Orders;
using Mediachase.Data.Provider;
using Microsoft.Data.SqlClient;

namespace EPiServer.Commerce.Reporting.Order.Internal.DataAccess
{
    /// <summary>
    /// Reads the report data that <see cref="ReportingDataWriter"/> wrote, and the subscriptions (payment plans) of a
    /// period. Each line item gets the additional values of <see cref="ReportingAdditionalDataHandler"/>.
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    public class ReportingDataLoader
    {
        private const int PageSize = 1000;
        private readonly IConnectionStringHandler _connectionStringHandler;
        // Resolved on first use: only the subscription report searches orders.
        private static readonly Injected<IOrderSearchService> _orderSearchService = default;
        private readonly ISiteDefinitionRepository _siteDefinitionRepository;
        private readonly ReportingAdditionalDataHandler _additionalDataHandler;

        public ReportingDataLoader(IConnectionStringHandler connectionStringHandler,
            ISiteDefinitionRepository siteDefinitionRepository, ReportingAdditionalDataHandler additionalDataHandler)
        {
            _connectionStringHandler = connectionStringHandler;
            _siteDefinitionRepository = siteDefinitionRepository;
            _additionalDataHandler = additionalDataHandler;
        }

        /// <summary>Gets a row for each line item of the orders placed in the period (UTC), oldest order first.</summary>
        public virtual IEnumerable<LineItemReportingModel> GetReportingData(DateTime fromDate, DateTime toDate)
        {
            const string sql = @"SELECT L.LineItemId, L.LineItemCode, L.DisplayName, L.PlacedPrice, L.Quantity, L.ExtendedPrice, L.EntryDiscountAmount,
                  L.OrderDiscountAmount, L.SalesTax, L.OrderGroupId, L.OrderCreated, O.OrderNumber, O.CustomerId, O.CustomerName, O.MarketId, O.Currency, O.Site
                  FROM ReportingLineItem L INNER JOIN ReportingOrder O ON O.OrderGroupId = L.OrderGroupId
                  WHERE O.OrderCreated BETWEEN @FromDate AND @ToDate
                  ORDER BY O.OrderCreated, L.OrderGroupId, L.ReportingLineItemId";
            foreach (var row in Read(sql, ("@FromDate", fromDate), ("@ToDate", toDate)))
            {
                var model = new LineItemReportingModel
                {
                    LineItemId = Convert.ToInt32(row["LineItemId"]),
                    LineItemCode = row["LineItemCode"] as string,
                    DisplayName = row["DisplayName"] as string,
                    PlacedPrice = Convert.ToDecimal(row["PlacedPrice"]),
                    Quantity = Convert.ToDecimal(row["Quantity"]),
                    ExtendedPrice = Convert.ToDecimal(row["ExtendedPrice"]),
                    EntryDiscountAmount = Convert.ToDecimal(row["EntryDiscountAmount"]),
                    OrderDiscountAmount = Convert.ToDecimal(row["OrderDiscountAmount"]),
                    SalesTax = Convert.ToDecimal(row["SalesTax"]),
                    OrderGroupId = Convert.ToInt32(row["OrderGroupId"]),
                    OrderCreated = Convert.ToDateTime(row["OrderCreated"]),
                    OrderNumber = row["OrderNumber"] as string,
                    CustomerId = row["CustomerId"] is Guid customerId ? customerId : new Guid(row["CustomerId"].ToString()),
                    CustomerName = row["CustomerName"] as string,
                    MarketId = row["MarketId"] as string,
                    Currency = row["Currency"] as string,
                    Site = row["Site"] as string
                };
                model.AdditionalValues = _additionalDataHandler.GetAdditionalData(model.LineItemId, model.OrderGroupId).ToList();
                yield return model;
            }
        }

        /// <summary>Gets a row for each line item of the payment plans created in the period (UTC).</summary>
        public virtual IEnumerable<LineItemSubscriptionReportingModel> GetSubscriptionReportingData(DateTime fromDate, DateTime toDate)
        {
            var filter = new OrderSearchFilter { CreatedFrom = fromDate, CreatedTo = toDate, RecordsToRetrieve = PageSize };
            while (true)
            {
                var plans = _orderSearchService.Service.FindPaymentPlans(filter).Orders.ToList();
                foreach (var plan in plans)
                {
                    foreach (var lineItem in plan.Forms.SelectMany(f => f.Shipments).SelectMany(s => s.LineItems))
                    {
                        var model = new LineItemSubscriptionReportingModel
                        {
                            LineItemId = lineItem.LineItemId,
                            LineItemCode = lineItem.Code,
                            DisplayName = lineItem.DisplayName,
                            PlacedPrice = lineItem.PlacedPrice,
                            Quantity = lineItem.Quantity,
                            ExtendedPrice = lineItem.GetExtendedPrice(plan.Currency).Amount,
                            EntryDiscountAmount = lineItem.GetEntryDiscountValue(),
                            OrderDiscountAmount = lineItem.GetOrderDiscountValue(),
                            Currency = plan.Currency.ToString(),
                            OrderGroupId = plan.OrderLink.OrderGroupId,
                            OrderCreated = plan.Created,
                            OrderStatus = plan.OrderStatus.ToString(),
                            CustomerId = plan.CustomerId,
                            CustomerName = (plan as OrderGroup)?.CustomerName,
                            MarketId = plan.MarketId.Value,
                            Site = GetSite(plan),
                            CycleMode = plan.CycleMode,
                            CycleLength = plan.CycleLength,
                            MaxCyclesCount = plan.MaxCyclesCount,
                            CompletedCyclesCount = plan.CompletedCyclesCount,
                            StartDate = plan.StartDate,
                            EndDate = plan.EndDate,
                            LastTransactionDate = plan.LastTransactionDate,
                            IsActive = plan.IsActive,
                            // Each completed cycle placed one order of the plan's total.
                            TotalRevenue = plan.GetTotal().Amount * plan.CompletedCyclesCount
                        };
                        model.AdditionalValues = _additionalDataHandler.GetAdditionalData(model.LineItemId, model.OrderGroupId).ToList();
                        yield return model;
                    }
                }
                if (plans.Count < PageSize)
                {
                    yield break;
                }
                filter.StartingIndex += plans.Count;
            }
        }

        /// <summary>
        /// Gets the orders' sums for each day, market, currency and site; days begin at local midnight, the given
        /// offset (in minutes) from UTC.
        /// </summary>
        public virtual IEnumerable<SalesByDayReportingModel> GetAggregatedReportingData(decimal timeZoneOffset)
        {
            const string sql = @"SELECT OrderCreated, MarketId, Currency, Site, TotalQuantity, SubTotal, TaxTotal, ShippingTotal, TotalDiscountAmount, Total
                  FROM ReportingOrder ORDER BY OrderCreated";
            return Read(sql)
                .GroupBy(row => new
                {
                    Day = Convert.ToDateTime(row["OrderCreated"]).AddMinutes((double)timeZoneOffset).Date,
                    Market = row["MarketId"] as string,
                    Currency = row["Currency"] as string,
                    Site = row["Site"] as string
                })
                .Select(day => new SalesByDayReportingModel
                {
                    OrderCreated = day.Key.Day,
                    Market = day.Key.Market,
                    Currency = day.Key.Currency,
                    Site = day.Key.Site,
                    NumberOfOrder = day.Count(),
                    ItemsOrdered = day.Sum(row => Convert.ToDecimal(row["TotalQuantity"])),
                    SubTotal = day.Sum(row => Convert.ToDecimal(row["SubTotal"])),
                    Tax = day.Sum(row => Convert.ToDecimal(row["TaxTotal"])),
                    Shipping = day.Sum(row => Convert.ToDecimal(row["ShippingTotal"])),
                    Discounts = day.Sum(row => Convert.ToDecimal(row["TotalDiscountAmount"])),
                    Total = day.Sum(row => Convert.ToDecimal(row["Total"]))
                })
                .ToList();
        }

        private IEnumerable<DataRow> Read(string sql, params (string Name, object Value)[] parameters)
        {
            var table = new DataTable();
            using (var connection = new SqlConnection(_connectionStringHandler.Commerce.ConnectionString))
            using (var command = new SqlCommand(sql, connection))
            {
                foreach (var parameter in parameters)
                {
                    command.Parameters.AddWithValue(parameter.Name, parameter.Value);
                }
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    table.Load(reader);
                }
            }
            return table.Rows.Cast<DataRow>();
        }

        private string GetSite(IOrderGroup orderGroup)
        {
            var siteId = orderGroup.GetSiteId();
            Guid id;
            if (string.IsNullOrEmpty(siteId) || !Guid.TryParse(siteId, out id))
            {
                return string.Empty;
            }
            return _siteDefinitionRepository.List().FirstOrDefault(x => x.Id == id)?.Name ?? string.Empty;
        }
    }
}
