using System;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// Provides data for the ordergroup events.
    /// </summary>
    public class OrderGroupEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OrderGroupEventArgs"/> class.
        /// </summary>
        /// <param name="orderGroupId">The order group id.</param>
        /// <param name="orderGroupType">Type of the order group.</param>
        public OrderGroupEventArgs(int orderGroupId, OrderGroupEventType orderGroupType)
        {
            // Both values are stored as given; no check is made that the id refers to an existing
            // order group or that the type matches it.
            OrderGroupId = orderGroupId;
            OrderGroupType = orderGroupType;
        }

        /// <summary>
        /// Gets the order group id.
        /// </summary>
        public int OrderGroupId { get; }

        /// <summary>
        /// Gets the type of the order group.
        /// </summary>
        public OrderGroupEventType OrderGroupType { get; }
    }
}
