using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.InventoryService.BusinessLogic
{
    /// <summary>
    /// Provides ability to customize the default logic for request processing by overriding this
    /// class and registering a replacement with the service locator. If replaced with a sub-class,
    /// the sub-class should also be marked with a <see cref="ServiceConfigurationAttribute"/>.
    /// </summary>
    /// <remarks>
    /// Sample use case: the customer needs to allow association requests to create a (non tracked)
    /// inventory record when none exists for that catalog entry or catalog entry & warehouse.
    /// </remarks>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    public class RequestProcessorFactory
    {
        private readonly OperationKeySerializer _operationKeySerializer;

        public RequestProcessorFactory(OperationKeySerializer operationKeySerializer)
        {
            _operationKeySerializer = operationKeySerializer;
        }

        /// <summary>
        /// Returns a <see cref="RequestProcessor"/> which will process inventory requests. This
        /// method is overridable.
        /// </summary>
        public virtual RequestProcessor CreateProcessor(IInventoryService inventoryService, InventoryRequest request)
        {
            // Subclasses can return a different processor here, which changes how Request
            // validates and processes.
            return new RequestProcessor(inventoryService, _operationKeySerializer, request);
        }
    }
}
