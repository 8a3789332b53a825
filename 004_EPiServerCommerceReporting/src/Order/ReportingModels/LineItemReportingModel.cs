using System.Globalization;
using EPiServer.Commerce.Reporting.Order.StoreModels;

namespace EPiServer.Commerce.Reporting.Order.ReportingModels
{
    /// <summary>
    /// This model is used for generating order report data as csv file
    /// </summary>
    public class LineItemReportingModel : LineItemStoreModel
    {
        public string OrderNumber { get; set; }

        public Guid CustomerId { get; set; }

        public string CustomerName { get; set; }

        public string MarketId { get; set; }

        public string Currency { get; set; }

        public string Site { get; set; }

        public IEnumerable<string> AdditionalValues { get; set; }

        /// <summary>
        /// Converts the object to string.
        /// </summary>
        /// <returns>Convert <see cref="LineItemReportingModel"/> to string</returns>
        public override string ToString()
        {
            // Field order must match GetOrderCSVHeader. Values are joined unescaped, so a comma in
            // DisplayName or CustomerName shifts the columns. The trailing comma is always
            // written, even when there are no additional values.
            // Null AdditionalValues are treated as empty.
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
                        OrderNumber,
                        CustomerId,
                        CustomerName,
                        MarketId,
                        OrderCreated.ToString(CultureInfo.InvariantCulture),
                        Site) + "," + string.Join(",", AdditionalValues ?? Enumerable.Empty<string>());
        }

        /// <summary>
        /// Header lists only the fixed columns. AdditionalValues produce columns with no header.
        /// </summary>
        public static string GetOrderCSVHeader()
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
                "Order Group Id",
                "Order Number",
                "Customer Id",
                "Customer Name",
                "Market Id",
                "Order Created",
                "Site"
            };

            return string.Join(",", headers);
        }
    }
}
