namespace Mediachase.Commerce.Orders.Search
{
    /// <summary>
    /// An order search: its options and parameters.
    /// </summary>
    public class OrderSearch
    {
        /// <summary>
        /// Gets or sets the search options.
        /// </summary>
        public OrderSearchOptions SearchOptions { get; set; }

        /// <summary>
        /// Gets or sets the search parameters.
        /// </summary>
        public OrderSearchParameters SearchParameters { get; set; }
    }
}
