using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Commerce.Internal;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Orders;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Fits shipment lines to the inventory records of the shipment's warehouse through <see cref="IInventoryService"/>.
    /// </summary>
    [ServiceConfiguration(typeof(IInventoryProcessor), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DefaultInventoryProcessor : IInventoryProcessor
    {
        private readonly IInventoryService _inventoryService;
        private readonly InventoryRequester _inventoryRequester;
        private readonly IFulfillmentWarehouseProcessor _fulfillmentWarehouseProcessor;
        private readonly IWarehouseRepository _warehouseRepository;

        public DefaultInventoryProcessor(IInventoryService inventoryService, InventoryRequester inventoryRequester,
            IFulfillmentWarehouseProcessor fulfillmentWarehouseProcessor, IWarehouseRepository warehouseRepository)
        {
            _inventoryService = inventoryService;
            _inventoryRequester = inventoryRequester;
            _fulfillmentWarehouseProcessor = fulfillmentWarehouseProcessor;
            _warehouseRepository = warehouseRepository;
        }

        /// <inheritdoc />
        /// <remarks>A shipment with no warehouse (one of a shipping method that is no hand-off method) is given the
        /// fulfillment warehouse, else the default warehouse, as the back office's order handlers give it.</remarks>
        public void UpdateInventoryOrRemoveLineItem(IShipment shipment, Action<ILineItem, ValidationIssue> onValidationError)
        {
            if (string.IsNullOrEmpty(shipment.WarehouseCode))
            {
                shipment.WarehouseCode = (_fulfillmentWarehouseProcessor.GetFulfillmentWarehouse(shipment) ?? _warehouseRepository.GetDefaultWarehouse())?.Code;
            }
            foreach (var lineItem in shipment.LineItems.ToList())
            {
                var record = _inventoryService.Get(lineItem.Code, shipment.WarehouseCode);
                if (record == null)
                {
                    shipment.LineItems.Remove(lineItem);
                    onValidationError(lineItem, ValidationIssue.RemovedDueToMissingInventoryInformation);
                    continue;
                }
                if (!record.IsTracked)
                {
                    continue;
                }

                var inventory = lineItem as ILineItemInventory;
                var available = record.PurchaseAvailableQuantity + (inventory != null && inventory.AllowBackordersAndPreorders ? record.BackorderAvailableQuantity : 0);
                if (available <= 0)
                {
                    shipment.LineItems.Remove(lineItem);
                    onValidationError(lineItem, ValidationIssue.RemovedDueToInsufficientQuantityInInventory);
                }
                else if (lineItem.Quantity > available)
                {
                    lineItem.Quantity = available;
                    onValidationError(lineItem, ValidationIssue.AdjustedQuantityByAvailableQuantity);
                }
            }
        }

        /// <inheritdoc />
        public void AdjustInventoryOrRemoveLineItem(IShipment shipment, OrderStatus orderStatus, Action<ILineItem, ValidationIssue> onValidationError)
        {
            UpdateInventoryOrRemoveLineItem(shipment, onValidationError);
            if (orderStatus == OrderStatus.OnHold || orderStatus == OrderStatus.Cancelled || orderStatus == OrderStatus.Completed)
            {
                return;
            }
            _inventoryRequester.ReserveQuantityForShipment((IShipmentInventory)shipment, shipment);
        }
    }
}
