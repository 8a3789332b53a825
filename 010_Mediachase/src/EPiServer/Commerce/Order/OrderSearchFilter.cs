using Mediachase.Commerce.Orders;
using System;
using System.Collections.Generic;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Represents a filter to use for searching for orders.
    /// </summary>
    public class OrderSearchFilter
    {
        /// <summary>
        /// Gets or sets the start date for orders created.
        /// </summary>
        public DateTime CreatedFrom { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Gets or sets the end date for orders created.
        /// </summary>
        public DateTime CreatedTo { get; set; } = DateTime.MaxValue;

        /// <summary>
        /// Gets or sets the start date for orders modified.
        /// </summary>
        public DateTime ModifiedFrom { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Gets or sets the end date for orders modified.
        /// </summary>
        public DateTime ModifiedTo { get; set; } = DateTime.MaxValue;

        /// <summary>
        /// Gets or sets the maximum number of orders to return.
        /// </summary>
        public int RecordsToRetrieve { get; set; } = int.MaxValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderSearchFilter"/> class.
        /// </summary>
        public OrderSearchFilter()
        {
            // Defaults to true so callers get the full match count for paging unless they opt out;
            // the date bounds default to the widest range, so an unset filter does not narrow by
            // date.
            ReturnTotalCount = true;
        }

        /// <summary>
        /// Gets or sets the market.
        /// </summary>
        [Obsolete("This property is no longer used, use MarketIds instead. Will be removed in the next major version.")]
        public string MarketId { get; set; }

        /// <summary>
        /// Gets or sets the market id list.
        /// </summary>
        public IEnumerable<string> MarketIds { get; set; }

        /// <summary>
        /// Gets or sets the statuses.
        /// </summary>
        public IEnumerable<OrderStatus> Statuses { get; set; }

        /// <summary>
        /// Gets or sets the names of the wish list carts.
        /// </summary>
        public IList<string> WishListCartNames { get; set; }

        /// <summary>
        /// Gets or sets the customer id to filter on.
        /// </summary>
        public Guid CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the index to begin with in the results.
        /// </summary>
        /// <remarks>
        /// This property is used to get the next page of results if there are more results
        /// than <see cref="RecordsToRetrieve"/>. If <see cref="StartingIndex"/> is zero, the
        /// the first page of results will be returned. If <see cref="StartingIndex"/> is 25 and
        /// <see cref="RecordsToRetrieve"/> was 25, the second page will be returned.
        /// </remarks>
        public int StartingIndex { get; set; }

        /// <summary>
        /// Gets or sets whether to return the total count of records for the search criteria, not just the count of the orders retrieved.
        /// </summary>
        public bool ReturnTotalCount { get; set; }

        /// <summary>
        /// Gets or sets the parent order group id.
        /// </summary>
        public int ParentOrderGroupId { get; set; }

        /// <summary>
        /// Gets or sets the site id.
        /// </summary>
        public string SiteId { get; set; }

        /// <summary>
        /// Gets or sets the sort field.
        /// </summary>
        public string SortField { get; set; }

        /// <summary>
        /// Gets or sets the sort type.
        /// </summary>
        public string SortType { get; set; }
    }
}
