/*
 * Searches or filters order groups of a chosen type asynchronously using a text value and an
 * OrderSearchFilter. TOrderGroup must be a class implementing IOrderGroup, and a CancellationToken
 * is accepted.
 */
using System.Threading;
using System.Threading.Tasks;

namespace EPiServer.Commerce.Order.Internal
{
	public interface IOrderSearchAsyncService
	{
		Task<OrderSearchResults<TOrderGroup>> SearchAsync<TOrderGroup>(string searchValue, OrderSearchFilter filter, CancellationToken cancellationToken) where TOrderGroup : class, IOrderGroup;
		Task<OrderFilterResult> FilterAsync<TOrderGroup>(string filterValue, OrderSearchFilter filter, CancellationToken cancellationToken) where TOrderGroup : class, IOrderGroup;
	}
}
