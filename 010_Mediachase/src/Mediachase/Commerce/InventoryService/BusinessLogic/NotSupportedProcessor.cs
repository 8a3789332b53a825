namespace Mediachase.Commerce.InventoryService.BusinessLogic
{
    /// <summary>
    /// Specifies actions in case of request to a not-supported operation. If an operation
    /// is just unknown, another processor should be created for it.
    /// </summary>
    public class NotSupportedProcessor : RequestItemProcessor
    {
        private readonly InventoryRequestItem _requestItem;

        public NotSupportedProcessor(InventoryRequestItem requestItem)
        {
            _requestItem = requestItem;
        }

        public override void Apply()
        {
        }

        public override bool Validate()
        {
            return false;
        }

        public override InventoryResponseItem[] GetResponseItems(bool isOverallSuccess)
        {
            return CreateDefaultResponseItem(_requestItem, isOverallSuccess, null, null, InventoryResponseType.NotSupported, InventoryResponseTypeInfo.None);
        }
    }
}
