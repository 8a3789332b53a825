using System;
using System.Globalization;
using EPiServer.ServiceLocation;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Makes the number of a purchase order from the id of the order group it is made from and three random
    /// digits, e.g. "PO42517", as the legacy order classes do.
    /// </summary>
    [ServiceConfiguration(typeof(IOrderNumberGenerator), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultOrderNumberGenerator : IOrderNumberGenerator
    {
        private readonly Random _random = new Random();

        /// <inheritdoc />
        public string GenerateOrderNumber(IOrderGroup orderGroup)
        {
            if (orderGroup == null)
            {
                throw new ArgumentNullException(nameof(orderGroup));
            }
            return "PO" + orderGroup.OrderLink.OrderGroupId.ToString(CultureInfo.InvariantCulture) + NextDigits(_random);
        }

        /// <summary>
        /// Gives three random digits, 100 to 998.
        /// </summary>
        internal static string NextDigits(Random random)
        {
            lock (random)
            {
                return random.Next(100, 999).ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
