using System;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// Represents a lock on an order or cart for a particular user.
    /// </summary>
    internal class OrderLock
    {
        /// <summary>
        /// Gets or sets the primary key for the order lock.
        /// </summary>
        public int? OrderLockId { get; set; }

        /// <summary>
        /// Gets or sets the date/time the lock was created.
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>
        /// Gets or sets the customer that holds the lock.
        /// </summary>
        public Guid CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the order group id for the lock
        /// </summary>
        public int OrderGroupId { get; set; }
    }
}
