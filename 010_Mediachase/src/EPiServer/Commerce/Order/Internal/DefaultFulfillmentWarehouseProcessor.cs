using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Inventory;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Ships from the active fulfillment center first in fulfillment priority order.
    /// </summary>
    [ServiceConfiguration(typeof(IFulfillmentWarehouseProcessor), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultFulfillmentWarehouseProcessor : IFulfillmentWarehouseProcessor
    {
        private readonly IWarehouseRepository _warehouseRepository;

        public DefaultFulfillmentWarehouseProcessor(IWarehouseRepository warehouseRepository)
        {
            _warehouseRepository = warehouseRepository;
        }

        /// <inheritdoc />
        public IWarehouse GetFulfillmentWarehouse(IShipment shipment)
        {
            return _warehouseRepository.List()
                .Where(w => w.IsActive && w.IsFulfillmentCenter)
                .OrderBy(w => w.FulfillmentPriorityOrder)
                .FirstOrDefault();
        }
    }
}
