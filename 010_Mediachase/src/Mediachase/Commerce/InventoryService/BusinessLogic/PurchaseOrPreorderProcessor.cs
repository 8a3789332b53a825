/*
 * Picks between purchase and preorder handling for one request item, then delegates to the chosen
 * processor. The constructor checks the quantity and registers the record with the set. Apply
 * looks the record up, compares the request date with the availability times, and creates and
 * applies the inner processor on that one record state. Validate and GetResponseItems forward to
 * the inner processor when it exists. Without one, Validate fails and the item's own result is
 * reported.
 */
namespace Mediachase.Commerce.InventoryService.BusinessLogic
{
    /// <summary>
    /// Assigns and prepares to perform either a purchase or preorder processing task
    /// based on whether the item is available according to their available timestamps.
    /// If both task are unavailable, <see cref="InventoryResponseType.NotAvailableOnDate"/> is returned as runtime information.
    /// If both task are available, <see cref="PurchaseProcessor"/> is given priority.
    /// </summary>
    public class PurchaseOrPreorderProcessor : RequestItemProcessor
    {
        private readonly InventoryRequest _request;
        private readonly InventoryRequestItem _requestItem;
        private readonly OperationKeySerializer _operationKeySerializer;
        private readonly RecordStateSet _recordStateSet;

        private RecordState _recordState;
        private InventoryResponseType _responseType;
        private InventoryResponseTypeInfo _responseTypeInfo;
        /// <summary>
        /// Created only in Apply, once the record is found and one of the two dates has passed;
        /// null means the item failed before delegation.
        /// </summary>
        private RequestItemProcessor _innerProcessor;

        public PurchaseOrPreorderProcessor(InventoryRequest request, InventoryRequestItem requestItem, OperationKeySerializer operationKeySerializer, RecordStateSet recordStateSet)
        {
            _request = request;
            _requestItem = requestItem;
            _operationKeySerializer = operationKeySerializer;
            _recordStateSet = recordStateSet;

            // Zero passes here. A negative quantity skips record registration, so Apply does
            // nothing further.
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
                    var requestDate = _request.RequestDateUtc;

                    var changedRecord = _recordState.ChangedRecord;
                    // Purchase is tested first, so a date past both times picks purchase. A date
                    // on or after the preorder time but before the purchase time picks preorder.
                    if (requestDate >= changedRecord.PurchaseAvailableUtc)
                    {
                        _responseTypeInfo = InventoryResponseTypeInfo.Purchase;
                        // The inner processor is given the record state already found, not the
                        // shared set.
                        _innerProcessor = new PurchaseProcessor(_request, _requestItem, _operationKeySerializer, _recordState);
                        _innerProcessor.Apply();
                    }
                    else if (requestDate >= changedRecord.PreorderAvailableUtc)
                    {
                        _responseTypeInfo = InventoryResponseTypeInfo.Preorder;
                        _innerProcessor = new PreorderProcessor(_request, _requestItem, _operationKeySerializer, _recordState);
                        _innerProcessor.Apply();
                    }
                    else
                    {
                        _responseType = InventoryResponseType.NotAvailableOnDate;
                    }
                }
            }
        }

        public override bool Validate()
        {
            if (_innerProcessor != null)
            {
                return _innerProcessor.Validate();
            }

            // Reached for a negative quantity, a failed lookup or a date before both availability
            // times.
            return false;
        }

        public override InventoryResponseItem[] GetResponseItems(bool isOverallSuccess)
        {
            if (_innerProcessor != null)
            {
                var responseItems = _innerProcessor.GetResponseItems(isOverallSuccess);
                // Whenever an inner processor exists this stays Success, so its items are tagged
                // Purchase or Preorder even if the inner validation failed.
                if (_responseType == InventoryResponseType.Success)
                {
                    foreach (var item in responseItems)
                    {
                        item.ResponseTypeInfo = _responseTypeInfo;
                    }
                }

                return responseItems;
            }

            return CreateDefaultResponseItem(_requestItem, isOverallSuccess, _recordState, null, _responseType, InventoryResponseTypeInfo.None);
        }
    }
}
