namespace EPiServer.Commerce.Reporting.Order.StoreModels
{
    /// <summary>
    /// This is convenient model for store line item data when generate reporting data for a order
    /// </summary>
    public class LineItemStoreModel
    {
        public int LineItemId { get; set; }

        public string LineItemCode { get; set; }

        public string DisplayName { get; set; }

        public decimal PlacedPrice { get; set; }

        public decimal Quantity { get; set; }

        public decimal ExtendedPrice { get; set; }

        /// <summary>
        /// Discount applied to this entry, kept separately from its share of order-level discounts.
        /// </summary>
        public decimal EntryDiscountAmount { get; set; }

        /// <summary>
        /// This line's share of order-level discounts. It is not written to the CSV by
        /// LineItemReportingModel.ToString.
        /// </summary>
        public decimal OrderDiscountAmount { get; set; }

        public decimal SalesTax { get; set; }

        public int OrderGroupId { get; set; }

        public DateTime OrderCreated { get; set; }
    }
}
