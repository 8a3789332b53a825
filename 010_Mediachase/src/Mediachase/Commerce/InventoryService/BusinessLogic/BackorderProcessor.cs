/*
 * Handles one backorder request item in stages that share the processor's fields. The constructor
 * rejects negative quantities and registers the item's entry and warehouse with the shared record
 * set. Apply looks that record up and checks tracking and dates, and Validate checks backorder
 * stock and builds the inventory change and its operation key. GetPostValidateChanges and
 * GetResponseItems then report what was decided. Apply and Validate act only while _responseType
 * is still Success, so the first failure is the one reported.
 */
using System.Collections.Generic;

namespace Mediachase.Commerce.InventoryService.BusinessLogic
{
    public class BackorderProcessor : RequestItemProcessor
    {
        private readonly InventoryRequest _request;
        private readonly InventoryRequestItem _requestItem;
        private readonly OperationKeySerializer _operationKeySerializer;
        private readonly RecordStateSet _recordStateSet;

        /// <summary>
        /// Filled by Apply; stays null if the lookup is never reached, and is passed to the
        /// response as it is.
        /// </summary>
        private RecordState _recordState;
        private InventoryResponseType _responseType;
        /// <summary>
        /// Set only when Validate succeeds, so failed items carry a null key in their response.
        /// </summary>
        private string _operationKey;
        private InventoryChange _postValidateChange;

        public BackorderProcessor(
            InventoryRequest request,
            InventoryRequestItem requestItem,
            OperationKeySerializer operationKeySerializer,
            RecordStateSet recordStateSet)
        {
            _request = request;
            _requestItem = requestItem;
            _operationKeySerializer = operationKeySerializer;
            _recordStateSet = recordStateSet;

            // A quantity of zero passes here. A negative one fails at once and skips registering
            // the record, so Apply and Validate then do nothing.
            if (requestItem.Quantity < 0)
            {
                _responseType = InventoryResponseType.InvalidRequest;
            }
            else
            {
                _responseType = InventoryResponseType.Success;
                _recordStateSet.IncludeRecordsFor(requestItem.CatalogEntryCode, requestItem.WarehouseCode);
            }
        }

        public override void Apply()
        {
            if (_responseType == InventoryResponseType.Success)
            {
                _responseType = _recordStateSet.TryGetRecord(_requestItem.CatalogEntryCode, _requestItem.WarehouseCode, out _recordState);
                if (_responseType == InventoryResponseType.Success)
                {
                    var changedRecord = _recordState.ChangedRecord;
                    if (!changedRecord.IsTracked)
                    {
                        _responseType = InventoryResponseType.ItemIsUntracked;
                    }
                    else if (_request.RequestDateUtc < changedRecord.PurchaseAvailableUtc ||
                        _request.RequestDateUtc < changedRecord.BackorderAvailableUtc)
                    {
                        // The request date must be on or after both the purchase and the backorder
                        // availability times; being earlier than either one refuses the item.
                        _responseType = InventoryResponseType.NotAvailableOnDate;
                    }
                }
            }
        }

        public override bool Validate()
        {
            if (_responseType == InventoryResponseType.Success)
            {
                // A non-positive available backorder quantity, or one smaller than the request,
                // is refused.
                if (_recordState.ChangedRecord.BackorderAvailableQuantity <= 0 ||
                    _recordState.ChangedRecord.BackorderAvailableQuantity < _requestItem.Quantity)
                {
                    _responseType = InventoryResponseType.NotEnough;
                    return false;
                }

                var requestedQuantity = _requestItem.Quantity;
                var changedRecord = _recordState.ChangedRecord;

                // Example: requesting 3 with 5 available gives a change of -3 backorder available
                // and +3 backorder requested; with 2 available the check above returns NotEnough
                // instead.
                var change = new InventoryChange
                {
                    CatalogEntryCode = changedRecord.CatalogEntryCode,
                    WarehouseCode = changedRecord.WarehouseCode,
                    BackorderAvailableChange = -requestedQuantity,
                    BackorderRequestedChange = requestedQuantity
                };

                // The key encodes the request type and this change, which a later cancel or
                // complete request decodes to undo or convert the reservation.
                _operationKey = _operationKeySerializer.Serialize(_requestItem.RequestType, change);
                _postValidateChange = change;

                return true;
            }

            return false;
        }

        public override IEnumerable<InventoryChange> GetPostValidateChanges()
        {
            if (_postValidateChange != null)
            {
                yield return _postValidateChange;
            }
        }

        public override InventoryResponseItem[] GetResponseItems(bool isOverallSuccess)
        {
            return CreateDefaultResponseItem(_requestItem, isOverallSuccess, _recordState, _operationKey, _responseType, InventoryResponseTypeInfo.None);
        }
    }
}
