using System.Linq;
using System.Workflow.ComponentModel;
using EPiServer.Commerce.Order;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Workflow.Activities
{
    /// <summary>
    /// Checks each line item against the inventory of its shipment's warehouse: a line with none available is removed,
    /// a line with more than is available is cut to what is, each with a warning. Entries whose inventory is not
    /// tracked are not limited.
    /// </summary>
    public class CheckInventoryActivity : OrderGroupActivityBase
    {
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            foreach (OrderForm form in OrderGroup.OrderForms)
            {
                foreach (Shipment shipment in ((IOrderForm)form).Shipments.Cast<Shipment>().ToList())
                {
                    CheckShipment(this, form, shipment, shipment.WarehouseCode);
                }
            }

            return ActivityExecutionStatus.Closed;
        }

        internal static void CheckShipment(OrderGroupActivityBase activity, OrderForm form, Shipment shipment, string warehouseCode)
        {
            var inventoryService = ServiceLocator.Current.GetInstance<IInventoryService>();
            foreach (LineItem lineItem in shipment.LineItems.Cast<LineItem>().ToList())
            {
                InventoryRecord record = inventoryService.Get(lineItem.Code, (string.IsNullOrEmpty(warehouseCode) ? lineItem.WarehouseCode : warehouseCode) ?? string.Empty);
                if (record != null && !record.IsTracked)
                {
                    continue;
                }

                decimal available = record == null ? 0m : record.PurchaseAvailableQuantity + record.BackorderAvailableQuantity;
                if (available <= 0m)
                {
                    RemoveLineItem(form, lineItem);
                    activity.AddWarning("LineItemRemoved-" + lineItem.Code, string.Format("Item \"{0}\" has been removed from the cart because it is not available.", lineItem.DisplayName ?? lineItem.Code));
                }
                else if (lineItem.Quantity > available)
                {
                    lineItem.Quantity = available;
                    activity.AddWarning("LineItemQtyChanged-" + lineItem.Code, string.Format("Item \"{0}\" quantity has been changed to {1:0.##}, the quantity available.", lineItem.DisplayName ?? lineItem.Code, available));
                }
            }
        }
    }
}
