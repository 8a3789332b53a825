/*
 * Scheduled job that stores order reporting data once for the widest configured window, then
 * exports an order CSV for each configured time range. ReportingDataWriter persists the data and
 * IReportingService does the exports, and all of them share the same end time.
 */
using EPiServer.Commerce.Reporting.Order;
using EPiServer.Commerce.Reporting.Order.Internal.DataAccess;
using EPiServer.Framework.Localization;
using EPiServer.PlugIn;
using EPiServer.Scheduler;
using EPiServer.ServiceLocation;

namespace EPiServer.Commerce.Reporting.ScheduledJobs.Internal
{
    [ScheduledPlugIn(
       DisplayName = "Collect Reporting Data",
       Description = "Collect data for reports.",
       LanguagePath = "/Commerce/scheduledjobs/collectreportdatajob")]
    [ServiceConfiguration]
    public class CollectReportingDataJob : ScheduledJobBase
    {
        private readonly LocalizationService _localizationService;
        private readonly IReportingService _reportingService;
        private readonly ReportingTimeRangeOptions _options;
        private readonly ReportingDataWriter _reportingDataWriter;

        public CollectReportingDataJob(
            LocalizationService localizationService,
            IReportingService reportingService,
            ReportingTimeRangeOptions options,
            ReportingDataWriter reportingDataWriter)
        {
            _localizationService = localizationService;
            _reportingService = reportingService;
            _options = options;
            _reportingDataWriter = reportingDataWriter;
        }

        public override string Execute()
        {
            // An empty set of ranges aborts the job with a localized error; without this check,
            // Max below would throw on the empty set.
            if (!_options.TimeRangesInDays.Any())
            {
                throw new Exception(_localizationService.GetString("/Commerce/scheduledjobs/collectreportdatajob/incorrectsetting"));
            }

            var toDate = DateTime.UtcNow;
            // Save order data with the max time range
            var maxRange = _options.TimeRangesInDays.Max();
            // The start is cut back to midnight UTC: at 15:30 with a 90-day range, fromDate is
            // 00:00 ninety days earlier, while toDate keeps 15:30.
            var fromDate = toDate.AddDays(-maxRange).Date;
            // Saving runs before the exports and spans the largest range, so every export window
            // below starts at or after this fromDate.
            SaveOrderData(fromDate, toDate);

            foreach (var timeRange in _options.TimeRangesInDays)
            {
                // Export order data based on time range
                fromDate = toDate.AddDays(-timeRange).Date;
                _reportingService.ExportOrderDataAsCsv(fromDate, toDate);
            }

            return _localizationService.GetString("/Commerce/scheduledjobs/collectreportdatajob/successmessage");
        }

        /// <summary>
        /// Generate order data for a time range
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date</param>
        public void SaveOrderData(DateTime fromDate, DateTime toDate)
        {
            _reportingDataWriter.SaveOrderReport(fromDate, toDate);
        }
    }
}
