using EPiServer.Commerce.Order;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.InventoryService.BusinessLogic;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.Orders;
using System;
using System.Collections.Generic;
using Mediachase.Commerce.Manager.Apps_Code.Order;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PurchaseOrderHandlers
{
    /// <summary>
    /// Represents a base class for all purchase order command handlers that involve inventory transactions as part of their operation.
    /// </summary>
    public abstract class TransactionCommandHandler : PurchaseOrderCommandHandlerBase
    {
        private Injected<IInventoryService> InventoryService;
        private Injected<OperationKeySerializer> OperationKeySerializer;

        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
        {
            // disable actions if order is in edit mode.
            Guid? editorContactId;
            // Inventory actions are blocked while anyone, including the current user, has the
            // order in edit mode.
            return  !Apps_Code.Order.OrderHelper.IsPurchaseOrderInEditMode(order.OrderLink.OrderGroupId, out editorContactId);
        }

        /// <summary>
        /// Checks the line quantity available in the specified shipment.
        /// </summary>
        /// <param name="lineItem">The line item.</param>
        /// <param name="shipment">The shipment.</param>
        /// <returns>True if there is enough line item quantity in the shipment.</returns>
        protected bool CheckLineQtyAvailToReleaseInSpecifiedShipment(ILineItem lineItem, IShipment shipment)
        {
            // Untracked items never block a release.
            if (lineItem.InventoryTrackingStatus == InventoryTrackingStatus.NotTracked)
            {
                return true;
            }
            InventoryRecord inventoryRecord = this.InventoryService.Service.Get(lineItem.Code, shipment.WarehouseCode);
            if (inventoryRecord == null)
            {
                // No inventory record for this item and warehouse counts as unavailable.
                return false;
            }

            // Example: quantity 5 with 3 purchase-available and 2 additional passes here.
            if (lineItem.Quantity <= inventoryRecord.PurchaseAvailableQuantity + inventoryRecord.AdditionalQuantity)
            {
                return true;
            }

            // Otherwise the backorder already allocated for this shipment is totalled from its
            // operation keys; keys that fail to deserialize are skipped.
            IEnumerable<string> keys = (shipment as IShipmentInventory).GetOperationKeys(lineItem);

            InventoryChange change;
            decimal existingQty = 0;
            foreach (var key in keys)
            {
                InventoryRequestType requestType;
                if (this.OperationKeySerializer.Service.TryDeserialize(key, out requestType, out change))
                {
                    if (requestType == InventoryRequestType.Allocate)
                    {
                        existingQty += change.BackorderRequestedChange;
                    }
                }
            }
            
            // Releasable when the allocated backorder fits within current purchase-available
            // stock.
            if (existingQty <= inventoryRecord.PurchaseAvailableQuantity)
            {
                return true;
            }

            return false;
        }
    }
}
