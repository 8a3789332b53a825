using EPiServer.Commerce.Order;
using EPiServer.Commerce.Reporting.Order.StoreModels;
using EPiServer.ServiceLocation;
using Mediachase.Data.Provider;
using Microsoft.Data.SqlClient;

namespace EPiServer.Commerce.Reporting.Order.Internal.DataAccess
{
    /// <summary>
    /// Writes the report data of purchase orders (tables ReportingOrder and ReportingLineItem); an order's rows are
    /// replaced as a whole each time it is written.
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    public class ReportingDataWriter
    {
        private readonly IReportingDataGenerator _reportingDataGenerator;
        private readonly IEventDrivenReportingDataUpdater _eventDrivenReportingDataUpdater;
        private readonly IConnectionStringHandler _connectionStringHandler;

        public ReportingDataWriter(IReportingDataGenerator reportingDataGenerator, IEventDrivenReportingDataUpdater eventDrivenReportingDataUpdater, IConnectionStringHandler connectionStringHandler)
        {
            _reportingDataGenerator = reportingDataGenerator;
            _eventDrivenReportingDataUpdater = eventDrivenReportingDataUpdater;
            _connectionStringHandler = connectionStringHandler;
        }

        /// <summary>Writes the report data of every order placed in the period.</summary>
        public virtual void SaveOrderReport(DateTime fromDate, DateTime toDate)
        {
            foreach (var order in _reportingDataGenerator.GenerateOrderReportingData(fromDate, toDate))
            {
                Write(order.OrderGroupId, order);
            }
        }

        /// <summary>Writes the report data of a saved order.</summary>
        public virtual void UpdateOrderReport(IPurchaseOrder order)
        {
            Write(order.OrderLink.OrderGroupId, _eventDrivenReportingDataUpdater.GenerateOrderReportingData(order));
        }

        /// <summary>Removes the report data of a deleted order.</summary>
        public virtual void DeleteOrderReport(OrderReference orderLink)
        {
            Write(orderLink.OrderGroupId, null);
        }

        private void Write(int orderGroupId, OrderStoreModel order)
        {
            using (var connection = new SqlConnection(_connectionStringHandler.Commerce.ConnectionString))
            {
                connection.Open();
                using (var transaction = connection.BeginTransaction())
                {
                    Execute(connection, transaction, "DELETE FROM ReportingLineItem WHERE OrderGroupId = @OrderGroupId; DELETE FROM ReportingOrder WHERE OrderGroupId = @OrderGroupId",
                        ("@OrderGroupId", orderGroupId));
                    if (order != null)
                    {
                        Execute(connection, transaction, @"INSERT INTO ReportingOrder (OrderGroupId, OrderNumber, Currency, CustomerId, CustomerName, Status, MarketId, Site, OrderCreated,
                              TotalQuantity, TaxTotal, ShippingTotal, HandlingTotal, TotalDiscountAmount, SubTotal, Total)
                              VALUES (@OrderGroupId, @OrderNumber, @Currency, @CustomerId, @CustomerName, @Status, @MarketId, @Site, @OrderCreated,
                              @TotalQuantity, @TaxTotal, @ShippingTotal, @HandlingTotal, @TotalDiscountAmount, @SubTotal, @Total)",
                            ("@OrderGroupId", orderGroupId), ("@OrderNumber", order.OrderNumber), ("@Currency", order.Currency), ("@CustomerId", order.CustomerId),
                            ("@CustomerName", order.CustomerName), ("@Status", order.Status), ("@MarketId", order.MarketId), ("@Site", order.Site),
                            ("@OrderCreated", order.OrderCreated), ("@TotalQuantity", order.TotalQuantity), ("@TaxTotal", order.TaxTotal),
                            ("@ShippingTotal", order.ShippingTotal), ("@HandlingTotal", order.HandlingTotal), ("@TotalDiscountAmount", order.TotalDiscountAmount),
                            ("@SubTotal", order.SubTotal), ("@Total", order.Total));
                        foreach (var lineItem in order.LineItems ?? Enumerable.Empty<LineItemStoreModel>())
                        {
                            Execute(connection, transaction, @"INSERT INTO ReportingLineItem (OrderGroupId, LineItemId, LineItemCode, DisplayName, PlacedPrice, Quantity,
                                  ExtendedPrice, EntryDiscountAmount, OrderDiscountAmount, SalesTax, OrderCreated)
                                  VALUES (@OrderGroupId, @LineItemId, @LineItemCode, @DisplayName, @PlacedPrice, @Quantity,
                                  @ExtendedPrice, @EntryDiscountAmount, @OrderDiscountAmount, @SalesTax, @OrderCreated)",
                                ("@OrderGroupId", orderGroupId), ("@LineItemId", lineItem.LineItemId), ("@LineItemCode", lineItem.LineItemCode),
                                ("@DisplayName", lineItem.DisplayName), ("@PlacedPrice", lineItem.PlacedPrice), ("@Quantity", lineItem.Quantity),
                                ("@ExtendedPrice", lineItem.ExtendedPrice), ("@EntryDiscountAmount", lineItem.EntryDiscountAmount),
                                ("@OrderDiscountAmount", lineItem.OrderDiscountAmount), ("@SalesTax", lineItem.SalesTax), ("@OrderCreated", lineItem.OrderCreated));
                        }
                    }
                    transaction.Commit();
                }
            }
        }

        private static void Execute(SqlConnection connection, SqlTransaction transaction, string sql, params (string Name, object Value)[] parameters)
        {
            using (var command = new SqlCommand(sql, connection, transaction))
            {
                foreach (var parameter in parameters)
                {
                    command.Parameters.AddWithValue(parameter.Name, parameter.Value ?? DBNull.Value);
                }
                command.ExecuteNonQuery();
            }
        }
    }
}
