/*
 * Reads purchase orders created within a date range straight from the order tables using SQL. The
 * first query returns order-level totals, with line quantities and order-form discounts summed per
 * order. A second, lazily run query returns the line items for the same range. These line items
 * are grouped by OrderGroupId and attached to their orders. Both queries filter PO.Created with
 * BETWEEN, which includes both ends. Every column is read by name through GetValueOrDefault, which
 * maps database nulls to the default value of the target type.
 */
using EPiServer.Commerce.Reporting.Order.StoreModels;
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders;
using Mediachase.Data.Provider;
using Mediachase.MetaDataPlus.Common;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EPiServer.Commerce.Reporting.Order.Internal
{
    /// <summary>
    /// An implementation of <see cref="IReportingDataGenerator"/> which query data from database using straight SQL.
    /// </summary>
    [ServiceConfiguration]
    public class DirectAccessReportingDataGenerator : IReportingDataGenerator
    {
        /// <summary>
        /// Each name must equal a column alias in the SQL text. If an alias changes without its
        /// constant, GetOrdinal fails on the first row.
        /// </summary>
        private const string LineItemIdColumn = "LineItemId";
        private const string LineItemCodeColumn = "LineItemCode";
        private const string DisplayNameColumn = "DisplayName";
        private const string PlacedPriceColumn = "PlacedPrice";
        private const string QuantityColumn = "Quantity";
        private const string TotalQuantityColumn = "TotalQuantity";
        private const string ExtendedPriceColumn = "ExtendedPrice";
        private const string EntryDiscountAmountColumn = "EntryDiscountAmount";
        private const string SalesTaxColumn = "SalesTax";
        private const string CurrencyColumn = "Currency";
        private const string OrderGroupIdColumn = "OrderGroupId";
        private const string OrderNumberColumn = "OrderNumber";
        private const string CustomerIdColumn = "CustomerId";
        private const string CustomerNameColumn = "CustomerName";
        private const string OrderCreatedColumn = "OrderCreated";
        private const string MarketColumn = "MarketId";
        private const string SubTotalColumn = "SubTotal";
        private const string TaxColumn = "TaxTotal";
        private const string ShippingColumn = "ShippingTotal";
        private const string DiscountsColumn = "DiscountsTotal";
        private const string StatusColumn = "Status";
        private const string TotalColumn = "Total";

        /// <summary>
        /// Generate order report
        /// </summary>
        /// <returns>the collection of generated report data</returns>
        public IEnumerable<OrderStoreModel> GenerateOrderReportingData(DateTime fromDate, DateTime toDate)
        {
            var orders = new List<OrderStoreModel>();
            // The inner joins on the LineItem and OrderForm sums leave out any order that has no
            // line items or no order forms.
            string selectSqlStatementFromOrderGroup = @" SELECT O.OrderGroupId, PO.TrackingNumber AS OrderNumber, O.CustomerId, O.CustomerName,
                  O.Status, O.SubTotal, L.TotalQuantity, O.ShippingTotal, O.HandlingTotal, O.Total,
                  F.TotalDiscountAmount AS DiscountsTotal, PO.Created AS OrderCreated, O.MarketId, 
                  O.BillingCurrency AS Currency, O.TaxTotal
                  FROM [dbo].OrderGroup O
                  INNER JOIN [dbo].[OrderGroup_PurchaseOrder] PO ON O.OrderGroupId = PO.ObjectId
                  INNER JOIN (SELECT OrderGroupId, SUM(Quantity) AS TotalQuantity FROM [dbo].[LineItem] GROUP BY OrderGroupId) L on L.OrderGroupId = O.OrderGroupId
                  INNER JOIN (SELECT OrderGroupId, SUM(DiscountAmount) AS TotalDiscountAmount FROM [dbo].[OrderForm] F GROUP BY OrderGroupId) F on F.OrderGroupId = O.OrderGroupId
                  WHERE PO.Created BETWEEN @FromDate AND @ToDate";

            // Parameters are bound as the DataParameter values DBHelper takes, and the dates are
            // compared against PO.Created as given.
            using var reader = DBHelper.ExecuteReader(OrderContext.MetaDataContext, CommandType.Text, selectSqlStatementFromOrderGroup,
                new DataParameter("FromDate", fromDate), new DataParameter("ToDate", toDate)).DataReader;
            // All orders are read into the list before the line item query runs.
            while (reader.Read())
            {
                var orderStoreModel = new OrderStoreModel()
                {
                    OrderGroupId = GetValueOrDefault<int>(reader, OrderGroupIdColumn),
                    OrderNumber = GetValueOrDefault<string>(reader, OrderNumberColumn),
                    OrderCreated = GetValueOrDefault<DateTime>(reader, OrderCreatedColumn),
                    TotalQuantity = GetValueOrDefault<decimal>(reader, TotalQuantityColumn),
                    ShippingTotal = GetValueOrDefault<decimal>(reader, ShippingColumn),
                    TotalDiscountAmount = GetValueOrDefault<decimal>(reader, DiscountsColumn),
                    TaxTotal = GetValueOrDefault<decimal>(reader, TaxColumn),
                    Total = GetValueOrDefault<decimal>(reader, TotalColumn),
                    SubTotal = GetValueOrDefault<decimal>(reader, SubTotalColumn),
                    CustomerId = GetValueOrDefault<Guid>(reader, CustomerIdColumn),
                    CustomerName = GetValueOrDefault<string>(reader, CustomerNameColumn),
                    MarketId = GetValueOrDefault<string>(reader, MarketColumn),
                    Currency = GetValueOrDefault<string>(reader, CurrencyColumn),
                    Status = GetValueOrDefault<string>(reader, StatusColumn)
                };

                orders.Add(orderStoreModel);
            }

            // Enumerating the iterator here runs the second query. ToDictionary consumes it
            // completely, which ends the iterator and disposes its reader. Each key holds every
            // line item of one order.
            var lineItemStoreModelsByOrderGroupId = GenerateLineItemReportData(fromDate, toDate)
                .GroupBy(x => x.OrderGroupId)
                .ToDictionary(x => x.Key, x => x);

            // Each order receives its grouping, which enumerates that order's line items. Both
            // queries use the same date filter, so each order from the first query is looked up
            // here, and the indexer throws KeyNotFoundException if an order has no entry.
            orders.ForEach(x => x.LineItems = lineItemStoreModelsByOrderGroupId[x.OrderGroupId]);

            return orders;
        }

        /// <summary>
        /// An iterator: the query runs only when the result is enumerated, and the reader stays
        /// open until enumeration ends or the enumerator is disposed.
        /// </summary>
        private IEnumerable<LineItemStoreModel> GenerateLineItemReportData(DateTime fromDate, DateTime toDate)
        {
            // Joins to the purchase order table to apply the same created-date filter as the order
            // query and to return each order's created date.
            string selectSqlStatementFromLineItem = @" SELECT L.LineItemId, L.CatalogEntryId AS LineItemCode, L.DisplayName, 
                  L.OrderGroupId, l.PlacedPrice, l.Quantity, l.ExtendedPrice, 
                  l.LineItemDiscountAmount AS EntryDiscountAmount, l.[OrderLevelDiscountAmount] AS OrderDiscountAmount,
                  l.Epi_SalesTax AS SalesTax, PO.Created AS OrderCreated, O.MarketId, PO.TrackingNumber AS OrderNumber
                  FROM [dbo].[LineItem] L 
                  INNER JOIN [dbo].[OrderGroup] O on L.OrderGroupId = O.OrderGroupId
                  INNER JOIN [dbo].[OrderGroup_PurchaseOrder] PO on O.OrderGroupId = PO.ObjectId
                  WHERE PO.Created BETWEEN @FromDate AND @ToDate";

            using var reader = DBHelper.ExecuteReader(OrderContext.MetaDataContext, CommandType.Text, selectSqlStatementFromLineItem,
                new DataParameter("FromDate", fromDate), new DataParameter("ToDate", toDate)).DataReader;
            while (reader.Read())
            {
                yield return new LineItemStoreModel()
                {
                    LineItemId = GetValueOrDefault<int>(reader, LineItemIdColumn),
                    LineItemCode = GetValueOrDefault<string>(reader, LineItemCodeColumn),
                    DisplayName = GetValueOrDefault<string>(reader, DisplayNameColumn),
                    PlacedPrice = GetValueOrDefault<decimal>(reader, PlacedPriceColumn),
                    Quantity = GetValueOrDefault<decimal>(reader, QuantityColumn),
                    ExtendedPrice = GetValueOrDefault<decimal>(reader, ExtendedPriceColumn),
                    EntryDiscountAmount = GetValueOrDefault<decimal>(reader, EntryDiscountAmountColumn),
                    SalesTax = GetValueOrDefault<decimal>(reader, SalesTaxColumn),
                    OrderGroupId = GetValueOrDefault<int>(reader, OrderGroupIdColumn),
                    OrderCreated = GetValueOrDefault<DateTime>(reader, OrderCreatedColumn)
                };
            }
        }

        /// <summary>
        /// Returns default(T) for DBNull, which is 0 for numbers, null for strings, Guid.Empty and
        /// DateTime.MinValue. Otherwise it unboxes the stored value directly, so T must match the
        /// column's CLR type exactly. For example, an int column read as decimal throws
        /// InvalidCastException rather than being converted.
        /// </summary>
        private T GetValueOrDefault<T>(IDataReader reader, string columnName)
        {
            // Resolved for every row and column. A name that is missing from the result set makes
            // GetOrdinal throw.
            var ordinalIndex = reader.GetOrdinal(columnName);
            return !reader.IsDBNull(ordinalIndex) ? (T)reader.GetValue(ordinalIndex) : default(T);
        }
    }
}
