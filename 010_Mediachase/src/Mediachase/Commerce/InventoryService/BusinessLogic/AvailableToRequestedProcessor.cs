using System;

namespace Mediachase.Commerce.InventoryService.BusinessLogic
{
    /// <summary>
    /// Takes stock for one item of a record already chosen: moves the quantity from available to
    /// requested in the stock a subclass names (purchase or preorder). Validation refuses when
    /// available would drop below zero.
    /// </summary>
    public abstract class AvailableToRequestedProcessor : RequestItemProcessor
    {
        private readonly InventoryRequest _request;
        private readonly InventoryRequestItem _requestItem;
        private readonly OperationKeySerializer _operationKeySerializer;
        private readonly RecordState _recordState;

        private InventoryResponseType _responseType;
        private string _operationKey;

        protected AvailableToRequestedProcessor(InventoryRequest request, InventoryRequestItem requestItem, OperationKeySerializer operationKeySerializer, RecordState recordState)
        {
            _request = request;
            _requestItem = requestItem;
            _operationKeySerializer = operationKeySerializer;
            _recordState = recordState;
            _responseType = requestItem.Quantity < 0 ? InventoryResponseType.InvalidRequest : InventoryResponseType.Success;
        }

        /// <summary>
        /// Gets the request type the operation key is written for.
        /// </summary>
        protected abstract InventoryRequestType RequestType { get; }

        /// <summary>
        /// Gets the date from which the record's stock can be taken.
        /// </summary>
        protected abstract DateTime GetAvailableUtc(InventoryRecord record);

        /// <summary>
        /// Gets the record's available quantity.
        /// </summary>
        protected abstract decimal GetAvailableQuantity(InventoryRecord record);

        /// <summary>
        /// Moves the quantity from available to requested in the change.
        /// </summary>
        protected abstract void SetChange(InventoryChange change, decimal quantity);

        public override void Apply()
        {
            if (_responseType != InventoryResponseType.Success)
            {
                return;
            }

            var changedRecord = _recordState.ChangedRecord;
            if (_request.RequestDateUtc < GetAvailableUtc(changedRecord))
            {
                _responseType = InventoryResponseType.NotAvailableOnDate;
                return;
            }

            var change = new InventoryChange
            {
                CatalogEntryCode = changedRecord.CatalogEntryCode,
                WarehouseCode = changedRecord.WarehouseCode
            };
            SetChange(change, _requestItem.Quantity);

            // An untracked record has no stock to count, so it is left as it is.
            if (changedRecord.IsTracked)
            {
                _recordState.AddChange(change);
            }
            _operationKey = _operationKeySerializer.Serialize(RequestType, change);
        }

        public override bool Validate()
        {
            if (_responseType == InventoryResponseType.Success && _recordState.ChangedRecord.IsTracked && GetAvailableQuantity(_recordState.ChangedRecord) < 0)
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
