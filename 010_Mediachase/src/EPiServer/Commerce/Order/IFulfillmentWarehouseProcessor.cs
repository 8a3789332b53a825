using Mediachase.Commerce.Inventory;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// Chooses the warehouse that fulfills a shipment.
    /// </summary>
    public interface IFulfillmentWarehouseProcessor
    {
        /// <summary>
        /// Gets the warehouse to ship the shipment from, or null when no warehouse can.
        /// </summary>
        IWarehouse GetFulfillmentWarehouse(IShipment shipment);
    }
}
