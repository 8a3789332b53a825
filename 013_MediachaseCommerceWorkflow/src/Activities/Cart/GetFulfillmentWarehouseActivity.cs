using System.Collections.Generic;
using System.Linq;
using System.Workflow.ComponentModel;
using EPiServer.Commerce.Order;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Workflow.Activities.Cart
{
    /// <summary>
    /// Picks the warehouse each shipment is fulfilled from. A shipment whose warehouse is a pickup location that is
    /// no fulfillment center is picked up there, and is listed in <see cref="HandoffActivityBase.PickupWarehouseInShipment"/>;
    /// a shipment with no warehouse gets the active fulfillment center first in fulfillment priority, or the default
    /// warehouse, and its line items get that warehouse too.
    /// </summary>
    public class GetFulfillmentWarehouseActivity : HandoffActivityBase
    {
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            var warehouseRepository = ServiceLocator.Current.GetInstance<IWarehouseRepository>();
            var pickupWarehouses = new Dictionary<int, IWarehouse>();
            foreach (OrderForm form in OrderGroup.OrderForms)
            {
                foreach (Shipment shipment in ((IOrderForm)form).Shipments.Cast<Shipment>())
                {
                    IWarehouse warehouse = string.IsNullOrEmpty(shipment.WarehouseCode) ? null : warehouseRepository.Get(shipment.WarehouseCode);
                    if (warehouse != null && warehouse.IsPickupLocation && !warehouse.IsFulfillmentCenter)
                    {
                        pickupWarehouses[shipment.ShipmentId] = warehouse;
                        continue;
                    }

                    if (warehouse == null)
                    {
                        warehouse = warehouseRepository.List()
                            .Where(w => w.IsActive && w.IsFulfillmentCenter)
                            .OrderBy(w => w.FulfillmentPriorityOrder)
                            .FirstOrDefault() ?? warehouseRepository.GetDefaultWarehouse();
                        if (warehouse == null)
                        {
                            AddWarning("NoFulfillmentWarehouse-" + shipment.ShipmentId, "No warehouse can fulfill the shipment.");
                            continue;
                        }

                        shipment.WarehouseCode = warehouse.Code;
                    }

                    foreach (LineItem lineItem in shipment.LineItems.Cast<LineItem>())
                    {
                        lineItem.WarehouseCode = warehouse.Code;
                    }
                }
            }

            PickupWarehouseInShipment = pickupWarehouses;
            return ActivityExecutionStatus.Closed;
        }
    }
}
