using System.Collections.Generic;
using System.Linq;
using System.Workflow.ComponentModel;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Workflow.Activities.PurchaseOrderActivities
{
    /// <summary>
    /// Checks inventory where shipments are picked up in store: a shipment with a pickup warehouse is checked against
    /// that warehouse's stock, the others against their own warehouse, as the regular inventory check does.
    /// </summary>
    public class CheckInstoreInventoryActivity : HandoffActivityBase
    {
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            Dictionary<int, IWarehouse> pickupWarehouses = PickupWarehouseInShipment ?? new Dictionary<int, IWarehouse>();
            foreach (OrderForm form in OrderGroup.OrderForms)
            {
                foreach (Shipment shipment in ((IOrderForm)form).Shipments.Cast<Shipment>().ToList())
                {
                    IWarehouse pickupWarehouse;
                    string warehouseCode = pickupWarehouses.TryGetValue(shipment.ShipmentId, out pickupWarehouse) ? pickupWarehouse.Code : shipment.WarehouseCode;
                    CheckInventoryActivity.CheckShipment(this, form, shipment, warehouseCode);
                }
            }

            return ActivityExecutionStatus.Closed;
        }
    }
}
