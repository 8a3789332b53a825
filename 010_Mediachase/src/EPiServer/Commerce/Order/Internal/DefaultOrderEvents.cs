using System;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Relays the order context's updated and deleted events of purchase orders as <see cref="IOrderEvents"/>.
    /// </summary>
    [ServiceConfiguration(typeof(IOrderEvents), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultOrderEvents : IOrderEvents
    {
        public DefaultOrderEvents()
        {
            OrderContext.Current.OrderGroupUpdated += (sender, e) => SavedOrder?.Invoke(sender, new OrderEventArgs(ToOrderReference(sender, e)));
            OrderContext.Current.OrderGroupDeleted += (sender, e) => DeletedOrder?.Invoke(sender, new OrderEventArgs(ToOrderReference(sender, e)));
        }

        public event EventHandler<OrderEventArgs> SavedOrder;

        public event EventHandler<OrderEventArgs> DeletedOrder;

        private static OrderReference ToOrderReference(object sender, OrderGroupEventArgs e)
        {
            var order = sender as IOrderGroup;
            return new OrderReference(e.OrderGroupId, order?.Name, order?.CustomerId ?? Guid.Empty, typeof(IPurchaseOrder));
        }
    }
}
