using System;

namespace Mediachase.Commerce.InventoryService.BusinessLogic
{
    /// <summary>
    /// Takes purchase stock for one item of a record already chosen: moves the quantity from
    /// purchase-available to purchase-requested.
    /// </summary>
    public class PurchaseProcessor : AvailableToRequestedProcessor
    {
        public PurchaseProcessor(InventoryRequest request, InventoryRequestItem requestItem, OperationKeySerializer operationKeySerializer, RecordState recordState)
            : base(request, requestItem, operationKeySerializer, recordState)
        {
        }

        protected override InventoryRequestType RequestType => InventoryRequestType.Purchase;

        protected override DateTime GetAvailableUtc(InventoryRecord record) => record.PurchaseAvailableUtc;

        protected override decimal GetAvailableQuantity(InventoryRecord record) => record.PurchaseAvailableQuantity;

        protected override void SetChange(InventoryChange change, decimal quantity)
        {
            change.PurchaseAvailableChange = -quantity;
            change.PurchaseRequestedChange = quantity;
        }
    }
}
