/*
 * Undoes an earlier operation identified by its operation key. The constructor decodes the key
 * into the original inventory change and registers that change's entry and warehouse with the
 * record set. Apply then removes the change from the tracked record, and Validate succeeds only if
 * the record lookup did.
 */
namespace Mediachase.Commerce.InventoryService.BusinessLogic
{
    public class CancelProcessor : RequestItemProcessor
    {
        private readonly InventoryRequestItem _requestItem;
        private readonly RecordStateSet _recordStateSet;

        private RecordState _recordState;
        private InventoryResponseType _responseType;
        /// <summary>
        /// Null when the key cannot be decoded, which makes Apply a no-op and leaves the response
        /// InvalidRequest.
        /// </summary>
        private readonly InventoryChange _cancelledChange;

        public CancelProcessor(InventoryRequest request, InventoryRequestItem requestItem, OperationKeySerializer operationKeySerializer, RecordStateSet recordStateSet)
        {
            _requestItem = requestItem;
            _recordStateSet = recordStateSet;

            if (!operationKeySerializer.TryDeserialize(requestItem.OperationKey, out _, out _cancelledChange))
            {
                _responseType = InventoryResponseType.InvalidRequest;
                _cancelledChange = null;
            }
            else
            {
                _recordStateSet.IncludeRecordsFor(_cancelledChange.CatalogEntryCode, _cancelledChange.WarehouseCode);
            }
        }

        public override void Apply()
        {
            if (_cancelledChange != null)
            {
                _responseType = _recordStateSet.TryGetRecord(_cancelledChange.CatalogEntryCode, _cancelledChange.WarehouseCode, out _recordState);
                // An untracked record is left unchanged, but the item still reports the lookup's
                // Success.
                if (_responseType == InventoryResponseType.Success && _recordState.ChangedRecord.IsTracked)
                {
                    _recordState.RemoveChange(_cancelledChange);
                }
            }
        }

        public override bool Validate()
        {
            return _responseType == InventoryResponseType.Success;
        }

        public override InventoryResponseItem[] GetResponseItems(bool isOverallSuccess)
        {
            // A cancelled item's response carries no operation key to act on later.
            return CreateDefaultResponseItem(_requestItem, isOverallSuccess, _recordState, null, _responseType, InventoryResponseTypeInfo.None);
        }
    }
}
