using EPiServer.Events.ChangeNotification;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Internal
{
    /// <summary>
    /// Makes the change notification queues of commerce, which are kept in the commerce database.
    /// </summary>
    internal class CommerceChangeQueueFactory : IChangeNotificationQueueFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommerceChangeQueueFactory"/> class.
        /// </summary>
        /// <param name="connectionStringHandler">Gives the commerce connection string.</param>
        public CommerceChangeQueueFactory(IConnectionStringHandler connectionStringHandler)
        {
            ConnectionString = connectionStringHandler?.Commerce.ConnectionString;
        }

        /// <summary>
        /// Gets the connection string of the database the queues are kept in.
        /// </summary>
        public string ConnectionString { get; }
    }
}
