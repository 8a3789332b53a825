namespace EPiServer.Commerce.Order
{
    public static class IOrderSearchServiceExtensions
    {
        /// <summary>
        /// Finds carts that conforms a given filter.
        /// </summary>
        /// <param name="orderSearch">The order search service.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>The collection of matched carts.</returns>
        public static OrderSearchResults<ICart> FindCarts(this IOrderSearchService orderSearch, OrderSearchFilter filter)
        {
            return orderSearch.Find<ICart>(filter);
        }

        /// <summary>
        /// Finds purchase orders that conforms a given filter.
        /// </summary>
        /// <param name="orderSearch">The order search service.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>The collection of matched purchase orders.</returns>
        public static OrderSearchResults<IPurchaseOrder> FindPurchaseOrders(this IOrderSearchService orderSearch, OrderSearchFilter filter)
        {
            return orderSearch.Find<IPurchaseOrder>(filter);
        }

        /// <summary>
        /// Finds payment plans that conforms a given filter.
        /// </summary>
        /// <param name="orderSearch">The order search service.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>The collection of matched payment plans.</returns>
        public static OrderSearchResults<IPaymentPlan> FindPaymentPlans(this IOrderSearchService orderSearch, OrderSearchFilter filter)
        {
            return orderSearch.Find<IPaymentPlan>(filter);
        }
    }
}
