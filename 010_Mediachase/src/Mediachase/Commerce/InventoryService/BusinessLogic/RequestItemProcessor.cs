/*
 * Defines the base for processors of inventory-changing request items: subclasses supply
 * validation, application and response building, and may add extra changes through
 * GetPostValidateChanges, which yields none by default. CreateDefaultResponseItem is the shared
 * helper that turns one request item and its record state into a single response item.
 */
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.InventoryService.BusinessLogic
{
    /// <summary>
    /// Base class for processing request items which mutate inventory data (query requests are not
    /// supported).
    /// </summary>
    public abstract class RequestItemProcessor
    {
        private static readonly InventoryChange[] _noChanges = Enumerable.Empty<InventoryChange>().ToArray();

        public abstract void Apply();
        public abstract bool Validate();
        public abstract InventoryResponseItem[] GetResponseItems(bool isOverallSuccess);

        public virtual IEnumerable<InventoryChange> GetPostValidateChanges()
        {
            return _noChanges;
        }

        protected InventoryResponseItem[] CreateDefaultResponseItem(InventoryRequestItem requestItem, bool isOverallSuccess, RecordState recordState, string operationKey, InventoryResponseType responseType, InventoryResponseTypeInfo responseTypeInfo)
        {
            // When this item succeeded but the overall request did not, the item is reported as
            // OtherItemFailed and its operation key is dropped, so no key is returned for work
            // that did not take effect.
            if (responseType == InventoryResponseType.Success && !isOverallSuccess)
            {
                responseType = InventoryResponseType.OtherItemFailed;
                operationKey = null;
            }

            InventoryResponseItem responseItem;
            // Without a record state the response carries no warehouse or quantity data.
            if (recordState == null)
            {
                responseItem = new InventoryResponseItem
                {
                    RequestItem = requestItem,
                    ResponseType = responseType,
                    ResponseTypeInfo = responseTypeInfo,
                    OperationKey = operationKey
                };
            }
            else
            {
                // On overall success the changed record is reported; otherwise the original
                // record, which shows quantities as they were before the request.
                var record = isOverallSuccess ? recordState.ChangedRecord : recordState.OriginalRecord;
                responseItem = new InventoryResponseItem(
                    requestItem, responseType, responseTypeInfo,
                    record.WarehouseCode, operationKey, record.IsTracked,
                    record.PurchaseAvailableQuantity, record.PreorderAvailableQuantity, record.BackorderAvailableQuantity,
                    record.PurchaseRequestedQuantity, record.PreorderRequestedQuantity, record.BackorderRequestedQuantity,
                    record.PurchaseAvailableUtc, record.PreorderAvailableUtc, record.BackorderAvailableUtc);
            }

            // Always a one-element array, matching the array shape of GetResponseItems.
            return new[] { responseItem };
        }
    }
}
