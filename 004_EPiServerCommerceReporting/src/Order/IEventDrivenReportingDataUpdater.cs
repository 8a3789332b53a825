using EPiServer.Commerce.Order;
using EPiServer.Commerce.Reporting.Order.StoreModels;

namespace EPiServer.Commerce.Reporting.Order
{
    /// <summary>
    /// Makes the report data of one order, when the order has been saved.
    /// </summary>
    public interface IEventDrivenReportingDataUpdater
    {
        OrderStoreModel GenerateOrderReportingData(IPurchaseOrder order);
    }
}
