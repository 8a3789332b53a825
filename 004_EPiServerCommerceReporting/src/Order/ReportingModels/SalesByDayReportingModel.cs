/*
 * Holds one sales summary row: the number of orders, the quantity of items ordered, and money
 * totals, along with the creation date, market, currency and site.
 */
namespace EPiServer.Commerce.Reporting.Order.ReportingModels
{
    public class SalesByDayReportingModel
    {
        public DateTime OrderCreated { get; set; }

        public string Market { get; set; }

        public string Currency { get; set; }

        public int NumberOfOrder { get; set; }

        public decimal ItemsOrdered { get; set; }

        public decimal SubTotal { get; set; }

        public decimal Tax { get; set; }

        public decimal Shipping { get; set; }

        public decimal Discounts { get; set; }

        public decimal Total { get; set; }

        public string Site { get; set; }
    }
}
