/*
 * Finds carts in three ways: by an OrderSearchFilter, by one search field and value with paging
 * and excluded cart names, or asynchronously. Synchronous overloads report totalRecords through an
 * out parameter, and the async one returns OrderSearchResults.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EPiServer.Commerce.Orders;

namespace EPiServer.Commerce.Order.Internal
{
    public interface ICartSearchService
    {
        IEnumerable<ICart> FindCarts(OrderSearchFilter filter, out int totalRecords);
        IEnumerable<ICart> FindCarts(OrderSearchField searchField, string searchValue, IEnumerable<string> excludedCartNames, int startIndex, int recordsToRetrieve, bool returnTotalCount, out int totalRecords);
        Task<OrderSearchResults<ICart>> FindCartsAsync(string searchValue, OrderSearchFilter filter, IEnumerable<string> excludedCartNames, CancellationToken cancellationToken);
    }
}
