using System;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// A shipping provider plug-in working on the order classes.
    /// </summary>
    public interface IShippingGateway
    {
        /// <summary>
        /// Gets the rate of a shipping method for a shipment.
        /// </summary>
        /// <param name="market">The market.</param>
        /// <param name="methodId">The shipping method id.</param>
        /// <param name="shipment">The shipment.</param>
        /// <param name="message">Set to an error message when no rate can be given.</param>
        /// <returns>The rate, or null.</returns>
        ShippingRate GetRate(IMarket market, Guid methodId, Shipment shipment, ref string message);
    }
}
