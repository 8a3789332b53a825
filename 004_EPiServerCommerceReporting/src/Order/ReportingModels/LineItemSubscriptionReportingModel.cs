/*
 * Extends the line-item CSV row with subscription fields and writes it as one comma-joined line,
 * with a matching header built by GetSubscriptionCSVHeader.
 */
using System.Globalization;
using EPiServer.Commerce.Reporting.Order.StoreModels;
using Mediachase.Commerce.Orders;

namespace EPiServer.Commerce.Reporting.Order.ReportingModels
{
    public class LineItemSubscriptionReportingModel : LineItemReportingModel
    {
        public string OrderStatus { get; set; }
        
        public PaymentPlanCycle CycleMode { get; set; }

        public int CycleLength { get; set; }

        public int MaxCyclesCount { get; set; }

        public int CompletedCyclesCount { get; set; }

        public DateTime StartDate { get; set; }

        /// <summary>
        /// Null when there is no end date, which leaves that CSV field empty.
        /// </summary>
        public DateTime? EndDate { get; set; }

        public DateTime? LastTransactionDate { get; set; }

        public bool IsActive { get; set; }

        public decimal TotalRevenue { get; set; }

        /// <summary>
        /// Converts the object to string.
        /// </summary>
        /// <returns>Convert <see cref="LineItemSubscriptionReportingModel"/> to string</returns>
        public override string ToString()
        {
            // Column order must match GetSubscriptionCSVHeader. OrderGroupId fills "Subscription
            // Id" and OrderStatus fills "Subscription Status", and OrderNumber and OrderCreated
            // are left out. Values are joined without escaping, so a comma in a name shifts the
            // columns. A null EndDate or LastTransactionDate gives an empty field. Dates use the
            // invariant culture. A trailing comma is written even when there are no additional
            // values.
            return string.Join(",",
                        LineItemId,
                        LineItemCode,
                        DisplayName,
                        PlacedPrice,
                        Quantity,
                        ExtendedPrice,
                        EntryDiscountAmount,
                        SalesTax,
                        Currency,
                        OrderGroupId,
                        OrderStatus,
                        CustomerId,
                        CustomerName,
                        MarketId,
                        Site,
                        CycleMode.ToString(),
                        CycleLength,
                        MaxCyclesCount,
                        CompletedCyclesCount,
                        IsActive,
                        StartDate.ToString(CultureInfo.InvariantCulture),
                        EndDate?.ToString(CultureInfo.InvariantCulture),
                        LastTransactionDate?.ToString(CultureInfo.InvariantCulture),
                        TotalRevenue) + "," + string.Join(",", AdditionalValues ?? Enumerable.Empty<string>());
        }

        /// <summary>
        /// Returns 24 column names, one for each value written by ToString. There are no names for
        /// the additional values, so those fall into unnamed columns.
        /// </summary>
        public static string GetSubscriptionCSVHeader()
        {
            var headers = new string[]
              {
                "Line Item Id",
                "Line Item Code",
                "Display Name",
                "Placed Price",
                "Quantity",
                "Extended Price",
                "Entry Discount Amount",
                "Sales Tax",
                "Currency",
                "Subscription Id",
                "Subscription Status",
                "Customer Id",
                "Customer Name",
                "Market Id",
                "Site",
                "Cycle Mode",
                "Cycle Length",
                "Max Cycles Count",
                "Completed Cycles Count",
                "Is Active",
                "Start Date",
                "End Date",
                "Last Transaction Date",
                "Total Revenue"
              };

            return string.Join(",", headers);
        }
    }
}
