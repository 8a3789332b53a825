using System;
using Mediachase.Commerce.Orders;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Represents an activity of an order.
    /// </summary>
    [Serializable]
    public class OrderActivity : OrderNote, IOrderActivity
    {
        /// <summary>
        /// Gets or sets the type name of an order activity.
        /// </summary>
        public OrderActivityEvent EventType { get; set; }

        /// <summary>
        /// Gets or sets the channel where the order is placed on.
        /// </summary>
        public string Channel { get; set; }
    }
}
