using System;

namespace Mediachase.Commerce.InventoryService.BusinessLogic
{
    /// <summary>
    /// Takes preorder stock for one item of a record already chosen: moves the quantity from
    /// preorder-available to preorder-requested.
    /// </summary>
    public class PreorderProcessor : AvailableToRequestedProcessor
    {
        public PreorderProcessor(InventoryRequest request, InventoryRequestItem requestItem, OperationKeySerializer operationKeySerializer, RecordState recordState)
            : base(request, requestItem, operationKeySerializer, recordState)
        {
        }

        protected override InventoryRequestType RequestType => InventoryRequestType.Preorder;

        protected override DateTime GetAvailableUtc(InventoryRecord record) => record.PreorderAvailableUtc;

        protected override decimal GetAvailableQuantity(InventoryRecord record) => record.PreorderAvailableQuantity;

        protected override void SetChange(InventoryChange change, decimal quantity)
        {
            change.PreorderAvailableChange = -quantity;
            change.PreorderRequestedChange = quantity;
        }
    }
}
