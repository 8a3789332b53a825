using EPiServer.Commerce.Reporting.Order.StoreModels;

namespace EPiServer.Commerce.Reporting.Order
{
    /// <summary>
    /// Makes the report data of the orders placed in a period.
    /// </summary>
    public interface IReportingDataGenerator
    {
        IEnumerable<OrderStoreModel> GenerateOrderReportingData(DateTime fromDate, DateTime toDate);
    }
}
