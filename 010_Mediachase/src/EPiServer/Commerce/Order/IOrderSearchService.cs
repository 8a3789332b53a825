using EPiServer.Commerce.Orders;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Service for searching orders in the database.
    /// </summary>
    public interface IOrderSearchService
    {
        /// <summary>
        /// Searches order using select filter.
        /// </summary>
        /// <typeparam name="TOrderGroup">The type of the order group.</typeparam>
        /// <param name="filter">Filter.</param>
        /// <returns>Search result.</returns>
        OrderSearchResults<TOrderGroup> Find<TOrderGroup>(OrderSearchFilter filter) where TOrderGroup : class, IOrderGroup;

        /// <summary>
        /// Retrives orders for a given searchField and value which contains query text.
        /// </summary>
        /// <param name="searchField">The search field.</param>
        /// <param name="searchValue">Value to query.</param>
        /// <param name="startIndex">Start index.</param>
        /// <param name="recordsToRetrieve">Amount of records to retrieve.</param>
        /// <returns>
        /// Search result.
        /// </returns>
        OrderSearchResults<TOrderGroup> Search<TOrderGroup>(OrderSearchField searchField, string searchValue, int startIndex, int recordsToRetrieve) where TOrderGroup : class, IOrderGroup;
    }
}
