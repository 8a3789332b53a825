using System;
using EPiServer.Commerce.Order;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// A shipping provider plug-in working on the order abstractions.
    /// </summary>
    public interface IShippingPlugin
    {
        /// <summary>
        /// Gets the rate of a shipping method for a shipment.
        /// </summary>
        /// <param name="market">The market.</param>
        /// <param name="shippingMethodId">The shipping method id.</param>
        /// <param name="shipment">The shipment.</param>
        /// <param name="message">Set to an error message when no rate can be given.</param>
        /// <returns>The rate, or null.</returns>
        ShippingRate GetRate(IMarket market, Guid shippingMethodId, IShipment shipment, ref string message);
    }
}
