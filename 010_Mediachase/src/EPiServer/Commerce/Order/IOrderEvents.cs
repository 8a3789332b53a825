using System;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Events raised when an order has been saved or deleted.
    /// </summary>
    public interface IOrderEvents
    {
        /// <summary>Raised after an order is saved.</summary>
        event EventHandler<OrderEventArgs> SavedOrder;

        /// <summary>Raised after an order is deleted.</summary>
        event EventHandler<OrderEventArgs> DeletedOrder;
    }

    /// <summary>
    /// The order an <see cref="IOrderEvents"/> event is about.
    /// </summary>
    public class OrderEventArgs : EventArgs
    {
        public OrderEventArgs(OrderReference orderLink)
        {
            OrderLink = orderLink;
        }

        /// <summary>Gets the reference of the saved or deleted order.</summary>
        public OrderReference OrderLink { get; }
    }
}
