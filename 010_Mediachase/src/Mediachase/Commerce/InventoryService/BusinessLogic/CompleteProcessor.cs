/*
 * Completes an earlier purchase, preorder or backorder named by its operation key. The constructor
 * decodes the key and registers the record. Apply builds a compensating or converting change and
 * adds it to the tracked record, and Validate checks the resulting purchase stock for backorders.
 * GetResponseItems returns the key valid after completion, or the original key on overall failure.
 * A key that fails to decode or names another request type leaves the item InvalidRequest for
 * every later stage.
 */
using System.Collections.Generic;

namespace Mediachase.Commerce.InventoryService.BusinessLogic
{
    public class CompleteProcessor : RequestItemProcessor
    {
        /// <summary>
        /// Request types a key may name to be completed; any other type is refused in the
        /// constructor.
        /// </summary>
        private static readonly HashSet<InventoryRequestType> _completableOperations = new HashSet<InventoryRequestType>
        {
            InventoryRequestType.Purchase,
            InventoryRequestType.Preorder,
            InventoryRequestType.Backorder
        };

        private readonly InventoryRequestItem _requestItem;
        private readonly OperationKeySerializer _operationKeySerializer;
        private readonly RecordStateSet _recordStateSet;
        private readonly InventoryRequestType _completedRequestType;
        private readonly InventoryChange _completedChange;

        /// <summary>
        /// Null for purchase and preorder completions; for a backorder it holds the key of the
        /// purchase that replaces it.
        /// </summary>
        private string _appliedOperationKey;
        private RecordState _recordState;
        private InventoryResponseType _responseType;

        public CompleteProcessor(InventoryRequest request, InventoryRequestItem requestItem, OperationKeySerializer operationKeySerializer, RecordStateSet recordStateSet)
        {
            _requestItem = requestItem;
            _operationKeySerializer = operationKeySerializer;
            _recordStateSet = recordStateSet;

            if (!operationKeySerializer.TryDeserialize(requestItem.OperationKey, out _completedRequestType, out _completedChange) ||
                !_completableOperations.Contains(_completedRequestType))
            {
                _responseType = InventoryResponseType.InvalidRequest;
                _completedChange = null;
            }
            else
            {
                _responseType = InventoryResponseType.Success;
                _recordStateSet.IncludeRecordsFor(_completedChange.CatalogEntryCode, _completedChange.WarehouseCode);
            }
        }

        public override void Apply()
        {
            if (_responseType == InventoryResponseType.Success)
            {
                InventoryChange responseChange = null;
                var convertableOperation = true;

                switch (_completedRequestType)
                {
                    case InventoryRequestType.Purchase:
                    case InventoryRequestType.Preorder:
                        // Reverses only the requested counts: completing a purchase that reserved
                        // 4 adds -4 to purchase requested and leaves the available counts as they
                        // are.
                        responseChange = new InventoryChange(
                            _completedChange.CatalogEntryCode,
                            _completedChange.WarehouseCode,
                            purchaseAvailableChange: 0,
                            preorderAvailableChange: 0,
                            backorderAvailableChange: 0,
                            purchaseRequestedChange: -_completedChange.PurchaseRequestedChange,
                            preorderRequestedChange: -_completedChange.PreorderRequestedChange,
                            backorderRequestedChange: 0);

                        _appliedOperationKey = null;
                        break;

                    case InventoryRequestType.Backorder:
                        // Turns the backorder into a purchase. With an original quantity of 3 the
                        // change is purchase available -3, backorder available +3, purchase
                        // requested +3 and backorder requested -3, so the reservation moves from
                        // backorder to purchase stock.
                        var originalQuantity = _completedChange.BackorderRequestedChange;

                        responseChange = new InventoryChange(
                            _completedChange.CatalogEntryCode,
                            _completedChange.WarehouseCode,
                            -originalQuantity,
                            0,
                            originalQuantity,
                            originalQuantity,
                            0,
                            -originalQuantity);

                        // Serialized as a Purchase, so a later complete request on this key takes
                        // the purchase branch above.
                        _appliedOperationKey = _operationKeySerializer.Serialize(InventoryRequestType.Purchase, responseChange);

                        break;

                    default:
                        _responseType = InventoryResponseType.InvalidRequest;
                        convertableOperation = false;
                        break;
                }

                if (convertableOperation)
                {
                    _responseType = _recordStateSet.TryGetRecord(_completedChange.CatalogEntryCode, _completedChange.WarehouseCode, out _recordState);
                    // For an untracked record the change is skipped, but the item keeps the
                    // Success result.
                    if (_responseType == InventoryResponseType.Success && _recordState.ChangedRecord.IsTracked)
                    {
                        _recordState.AddChange(responseChange);
                    }
                }
            }
        }

        public override bool Validate()
        {
            if (_responseType == InventoryResponseType.Success)
            {
                if (_completedRequestType == InventoryRequestType.Backorder)
                {
                    var completedRecord = _recordState.ChangedRecord;
                    // Checked on the record after the change was added: with 2 in purchase stock,
                    // converting a backorder of 3 leaves -1 and yields NotEnough.
                    var validProcess = completedRecord.PurchaseAvailableQuantity >= 0;

                    if (!validProcess)
                    {
                        _responseType = InventoryResponseType.NotEnough;
                    }

                    return validProcess;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        public override InventoryResponseItem[] GetResponseItems(bool isOverallSuccess)
        {
            // On overall success the caller gets the new key (null, or the converted purchase
            // key). Otherwise the original key is returned unchanged.
            var operationKey = (isOverallSuccess == true) ? _appliedOperationKey : _requestItem.OperationKey;
            return CreateDefaultResponseItem(_requestItem, isOverallSuccess, _recordState, operationKey, _responseType, InventoryResponseTypeInfo.None);
        }
    }
}
