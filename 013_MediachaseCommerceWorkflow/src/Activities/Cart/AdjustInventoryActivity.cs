using System;
using System.Collections.Generic;
using System.Linq;
using System.Workflow.ComponentModel;
using EPiServer.Commerce.Order;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Workflow.Activities.Cart
{
    /// <summary>
    /// Takes the quantities each shipment ships out of the inventory of its warehouse, in one request. When the
    /// inventory cannot supply them all, nothing is taken and each line it cannot supply gets a warning.
    /// </summary>
    public class AdjustInventoryActivity : OrderGroupActivityBase
    {
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            var lineItems = new List<LineItem>();
            var requestItems = new List<InventoryRequestItem>();
            foreach (OrderForm form in OrderGroup.OrderForms)
            {
                foreach (Shipment shipment in ((IOrderForm)form).Shipments.Cast<Shipment>())
                {
                    foreach (LineItem lineItem in shipment.LineItems.Cast<LineItem>())
                    {
                        string warehouseCode = string.IsNullOrEmpty(shipment.WarehouseCode) ? lineItem.WarehouseCode : shipment.WarehouseCode;
                        requestItems.Add(new InventoryRequestItem(lineItems.Count, InventoryRequestType.Purchase, lineItem.Code, warehouseCode, Shipment.GetLineItemQuantity(shipment, lineItem.LineItemId), null, null));
                        lineItems.Add(lineItem);
                    }
                }
            }

            if (requestItems.Count == 0)
            {
                return ActivityExecutionStatus.Closed;
            }

            InventoryResponse response = ServiceLocator.Current.GetInstance<IInventoryService>().Request(new InventoryRequest(DateTime.UtcNow, requestItems, null));
            if (!response.IsSuccess)
            {
                foreach (InventoryResponseItem item in response.Items.Where(i => i.ResponseType != InventoryResponseType.Success))
                {
                    LineItem lineItem = lineItems[item.RequestItem.ItemIndex];
                    AddWarning("InventoryNotAdjusted-" + lineItem.Code, string.Format("The inventory of \"{0}\" could not be adjusted: {1}.", lineItem.DisplayName ?? lineItem.Code, item.ResponseType));
                }
            }

            return ActivityExecutionStatus.Closed;
        }
    }
}
