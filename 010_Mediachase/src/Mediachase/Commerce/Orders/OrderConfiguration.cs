using System;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// The configuration of the order system.
    /// </summary>
    public class OrderConfiguration
    {
        /// <summary>
        /// Gets the order configuration.
        /// </summary>
        public static OrderConfiguration Instance { get; } = new OrderConfiguration();

        /// <summary>
        /// Gets the id of the application the orders belong to.
        /// </summary>
        public Guid ApplicationId
        {
            get { return Core.AppContext.Current.ApplicationId; }
        }
    }
}
