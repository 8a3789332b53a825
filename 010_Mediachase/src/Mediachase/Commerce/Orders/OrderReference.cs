using System;
using System.Globalization;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// Provides a uniqe identity for an order group
    /// </summary>
    public class OrderReference
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OrderReference" /> class.
        /// </summary>
        /// <param name="orderGroupId">The oder group id.</param>
        /// <param name="name">The name of the order group.</param>
        /// <param name="customerId">The customer id.</param>
        /// <param name="orderGroupType">Typep of the order group.</param>
        public OrderReference(int orderGroupId, string name, Guid customerId, Type orderGroupType)
        {
            OrderGroupId = orderGroupId;
            Name = name;
            CustomerId = customerId;
            OrderType = orderGroupType;
        }

        /// <summary>
        /// Gets the order group id.
        /// </summary>
        /// <value>The order group id.</value>
        public int OrderGroupId { get; private set; }

        /// <summary>
        /// Gets the name of the order group.
        /// </summary>
        /// <value>The name of the order group.</value>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the customer id.
        /// </summary>
        /// <value>The customer id.</value>
        public Guid CustomerId { get; private set; }

        /// <summary>
        /// Gets the type of the order.
        /// </summary>
        /// <value>The type of the order.</value>
        public Type OrderType { get; private set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Uses the invariant culture so the key is the same on every server. The type prints
            // as its full name, and the name and customer are left out, so two references that
            // differ only in those give the same string.
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", OrderGroupId, OrderType);
        }
    }
}
