namespace Mediachase.Commerce.InventoryService.BusinessLogic
{
    /// <summary>
    /// Takes purchase stock for one item of a record already chosen: moves the quantity from
    /// purchase-available to purchase-requested. Validation refuses when purchase-available would
    /// drop below zero.
    /// </summary>
    public class PurchaseProcessor : RequestItemProcessor
    {
        private readonly InventoryRequest _request;
        private readonly InventoryRequestItem _requestItem;
        private readonly OperationKeySerializer _operationKeySerializer;
        private readonly RecordState _recordState;

        private InventoryResponseType _responseType;
        private string _operationKey;

        public PurchaseProcessor(InventoryRequest request, InventoryRequestItem requestItem, OperationKeySerializer operationKeySerializer, RecordState recordState)
        {
            _request = request;
            _requestItem = requestItem;
            _operationKeySerializer = operationKeySerializer;
            _recordState = recordState;
            _responseType = requestItem.Quantity < 0 ? InventoryResponseType.InvalidRequest : InventoryResponseType.Success;
        }

        public override void Apply()
        {
            if (_responseType != InventoryResponseType.Success)
            {
                return;
            }

            var changedRecord = _recordState.ChangedRecord;
            if (_request.RequestDateUtc < changedRecord.PurchaseAvailableUtc)
            {
                _responseType = InventoryResponseType.NotAvailableOnDate;
                return;
            }

            var change = new InventoryChange
            {
                CatalogEntryCode = changedRecord.CatalogEntryCode,
                WarehouseCode = changedRecord.WarehouseCode,
                PurchaseAvailableChange = -_requestItem.Quantity,
                PurchaseRequestedChange = _requestItem.Quantity
            };

            // An untracked record has no stock to count, so it is left as it is.
            if (changedRecord.IsTracked)
            {
                _recordState.AddChange(change);
            }
            _operationKey = _operationKeySerializer.Serialize(InventoryRequestType.Purchase, change);
        }

        public override bool Validate()
        {
            if (_responseType == InventoryResponseType.Success && _recordState.ChangedRecord.IsTracked && _recordState.ChangedRecord.PurchaseAvailableQuantity < 0)
            {
                _responseType = InventoryResponseType.NotEnough;
            }

            return _responseType == InventoryResponseType.Success;
        }

        public override InventoryResponseItem[] GetResponseItems(bool isOverallSuccess)
        {
            return CreateDefaultResponseItem(_requestItem, isOverallSuccess, _recordState, _operationKey, _responseType, InventoryResponseTypeInfo.None);
        }
    }
}
