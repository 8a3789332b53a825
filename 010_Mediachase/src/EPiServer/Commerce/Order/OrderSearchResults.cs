using System.Collections.Generic;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Represents the results when searching for orders.
    /// </summary>
    /// <typeparam name="T">The type of orders in the results.</typeparam>
    public class OrderSearchResults<T>
        where T : class, IOrderGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OrderSearchResults{T}"/> class.
        /// </summary>
        /// <param name="orders">The orders.</param>
        /// <param name="totalRecords">The total count of records.</param>
        public OrderSearchResults(IEnumerable<T> orders, int totalRecords)
        {
            // The sequence is stored as given, not copied; if it is lazy, each enumeration of
            // Orders runs it again.
            Orders = orders;
            // TotalRecords can exceed the number of orders held here when the search was paged
            // with RecordsToRetrieve and StartingIndex.
            TotalRecords = totalRecords;
        }

        /// <summary>
        /// Gets the orders.
        /// </summary>
        public IEnumerable<T> Orders { get; }

        /// <summary>
        /// Gets the total count of records for the search criteria, not just the count of the orders retrieved.
        /// </summary>
        public int TotalRecords { get; }
    }
}
