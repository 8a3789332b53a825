/*
 * Flat order record filled by DefaultReportingDataGenerator, holding identity, customer, market
 * and site fields, money totals and the order's line-item rows.
 */
namespace EPiServer.Commerce.Reporting.Order.StoreModels
{
    /// <summary>
    /// This is convenient model for store order group data when generate reporting data for a order
    /// </summary>
    public class OrderStoreModel
    {
        public int OrderGroupId { get; set; }

        public string OrderNumber { get; set; }

        public string Currency { get; set; }

        public Guid CustomerId { get; set; }

        public string Status { get; set; }

        public string MarketId { get; set; }

        public string Site { get; set; }

        public string CustomerName { get; set; }

        public DateTime OrderCreated { get; set; }

        /// <summary>
        /// Sum of line-item quantities over all shipments, so it can hold a fractional value.
        /// </summary>
        public decimal TotalQuantity { get; set; }

        public decimal TaxTotal { get; set; }

        public decimal ShippingTotal { get; set; }

        public decimal HandlingTotal { get; set; }

        public decimal TotalDiscountAmount { get; set; }

        public decimal SubTotal { get; set; }

        public decimal Total { get; set; }

        /// <summary>
        /// Filled as a materialised list with one entry per line item per shipment.
        /// </summary>
        public IEnumerable<LineItemStoreModel> LineItems { get; set; }
    }
}
