using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.InventoryService.BusinessLogic
{
    /// <summary>
    /// Processes one inventory request: a processor per item, all records read once, every item
    /// applied and then validated. The changes are handed back only when every item is valid.
    /// </summary>
    public class RequestProcessor
    {
        private readonly IInventoryService _inventoryService;
        private readonly OperationKeySerializer _operationKeySerializer;
        private readonly InventoryRequest _request;

        public RequestProcessor(IInventoryService inventoryService, OperationKeySerializer operationKeySerializer, InventoryRequest request)
        {
            _inventoryService = inventoryService;
            _operationKeySerializer = operationKeySerializer;
            _request = request;
        }

        /// <summary>
        /// Gets whether the request can be processed: it has items, none of them null, and no two
        /// share an item index.
        /// </summary>
        public virtual bool IsValid
        {
            get
            {
                return _request.Items != null &&
                    _request.Items.All(item => item != null) &&
                    _request.Items.Select(item => item.ItemIndex).Distinct().Count() == _request.Items.Count;
            }
        }

        /// <summary>
        /// Processes the request against the records of the inventory service.
        /// </summary>
        public virtual ProcessorResult Process()
        {
            var recordStateSet = new RecordStateSet();
            var processors = _request.Items.Select(item => CreateItemProcessor(item, recordStateSet)).ToList();

            recordStateSet.LoadRequestedRecords(_inventoryService);

            foreach (var processor in processors)
            {
                processor.Apply();
            }

            // Every item is validated, so each one reports its own outcome.
            var isSuccess = true;
            foreach (var processor in processors)
            {
                isSuccess &= processor.Validate();
            }

            List<InventoryChange> changes = null;
            if (isSuccess)
            {
                changes = recordStateSet.Select(state => state.GetNetChange()).Where(change => change != null)
                    .Concat(processors.SelectMany(processor => processor.GetPostValidateChanges()))
                    .ToList();
            }

            return new ProcessorResult
            {
                Response = new InventoryResponse(isSuccess, processors.SelectMany(processor => processor.GetResponseItems(isSuccess))),
                Changes = changes
            };
        }

        /// <summary>
        /// Gets the response to a request that is not valid; every item is answered as invalid.
        /// </summary>
        public virtual InventoryResponse GetInvalidResponse()
        {
            var items = (_request.Items ?? Enumerable.Empty<InventoryRequestItem>())
                .Select(item => new InventoryResponseItem { RequestItem = item, ResponseType = InventoryResponseType.InvalidRequest });
            return new InventoryResponse(false, items);
        }

        /// <summary>
        /// Creates the processor for one request item.
        /// </summary>
        protected virtual RequestItemProcessor CreateItemProcessor(InventoryRequestItem requestItem, RecordStateSet recordStateSet)
        {
            switch (requestItem.RequestType)
            {
                case InventoryRequestType.Purchase:
                    return new PurchaseOrPreorderProcessor(_request, requestItem, _operationKeySerializer, recordStateSet);
                case InventoryRequestType.Backorder:
                    return new BackorderProcessor(_request, requestItem, _operationKeySerializer, recordStateSet);
                case InventoryRequestType.Cancel:
                    return new CancelProcessor(_request, requestItem, _operationKeySerializer, recordStateSet);
                case InventoryRequestType.Complete:
                    return new CompleteProcessor(_request, requestItem, _operationKeySerializer, recordStateSet);
                default:
                    return new NotSupportedProcessor(requestItem);
            }
        }
    }
}
