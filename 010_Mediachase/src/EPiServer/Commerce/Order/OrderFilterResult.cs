using System.Collections.Generic;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Represents the results when searching for orders.
    /// </summary>
    public class OrderFilterResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OrderFilterResult"/> class.
        /// </summary>
        /// <param name="orderIds">The list of order id.</param>
        /// <param name="totalRecords">The total count of records.</param>
        public OrderFilterResult(IEnumerable<int> orderIds, int totalRecords)
        {
            // Ids are kept as passed, without materializing them; TotalRecords counts every match,
            // not just these ids.
            OrderIds = orderIds;
            TotalRecords = totalRecords;
        }

        /// <summary>
        /// Gets the order id.
        /// </summary>
        public IEnumerable<int> OrderIds { get; }

        /// <summary>
        /// Gets the total count of records for the search criteria, not just the count of the orders retrieved.
        /// </summary>
        public int TotalRecords { get; }
    }
}
