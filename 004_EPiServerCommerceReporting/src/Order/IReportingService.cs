using EPiServer.Commerce.Reporting.Order.ReportingModels;
using EPiServer.Core;

namespace EPiServer.Commerce.Reporting.Order
{
    /// <summary>
    /// Publishes order and subscription reports as zipped CSV files, and gives the sales of each day.
    /// </summary>
    public interface IReportingService
    {
        /// <summary>Creates and publishes the order report of the period; returns the report's content link.</summary>
        ContentReference ExportOrderDataAsCsv(DateTime fromDate, DateTime toDate);

        /// <summary>Creates and publishes the subscription report of the period; returns the report's content link.</summary>
        ContentReference ExportSubscriptionDataAsCsv(DateTime fromDate, DateTime toDate);

        /// <summary>Gets the sales aggregated by day.</summary>
        IEnumerable<SalesByDayReportingModel> GetAggregatedReportingData();
    }
}
