using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Commerce.Order;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Orders;

namespace EPiServer.Commerce.Internal
{
    /// <summary>
    /// Reserves and frees the stock a shipment's line items hold in its warehouse. Each reservation is an
    /// inventory request whose operation key the shipment keeps per line item.
    /// </summary>
    [ServiceConfiguration(typeof(InventoryRequester), Lifecycle = ServiceInstanceScope.Singleton)]
    public class InventoryRequester
    {
        private readonly IInventoryService _inventoryService;

        public InventoryRequester(IInventoryService inventoryService)
        {
            _inventoryService = inventoryService;
        }

        /// <summary>
        /// Cancels every reservation the shipment holds and forgets their operation keys.
        /// </summary>
        public void CancelReservedQuantityForShipment(IShipmentInventory shipment)
        {
            var items = shipment.OperationKeys.Values.SelectMany(keys => keys)
                .Select(key => new InventoryRequestItem { RequestType = InventoryRequestType.Cancel, OperationKey = key })
                .ToList();
            for (var i = 0; i < items.Count; i++)
            {
                items[i].ItemIndex = i;
            }
            if (items.Count > 0)
            {
                _inventoryService.Request(new InventoryRequest(DateTime.UtcNow, items, null));
            }
            shipment.ClearOperationKeys();
        }

        /// <summary>
        /// Reserves the quantity the shipment ships of each of its line items that holds no reservation yet, and keeps
        /// the operation keys the inventory service hands back.
        /// </summary>
        public void ReserveQuantityForShipment(IShipmentInventory shipmentInventory, IShipment shipment)
        {
            var lineItems = shipment.LineItems.Where(l => !shipmentInventory.ContainsOperationKeyFor(l)).ToList();
            var items = lineItems.Select((l, i) => new InventoryRequestItem
            {
                ItemIndex = i,
                RequestType = InventoryRequestType.Purchase,
                CatalogEntryCode = l.Code,
                WarehouseCode = shipment.WarehouseCode,
                Quantity = shipment is Shipment formShipment ? Shipment.GetLineItemQuantity(formShipment, l.LineItemId) : l.Quantity
            }).ToList();
            if (items.Count == 0)
            {
                return;
            }

            var response = _inventoryService.Request(new InventoryRequest(DateTime.UtcNow, items, null));
            if (response == null || !response.IsSuccess)
            {
                return;
            }
            foreach (var responseItem in response.Items.Where(r => r.RequestItem != null && r.OperationKey != null))
            {
                shipmentInventory.AddOperationKeys(lineItems[responseItem.RequestItem.ItemIndex], new[] { responseItem.OperationKey });
            }
        }
    }
}
