/*
 * Scheduled job that exports a subscription CSV for each configured subscription time range, with
 * all ranges ending at the same UTC moment, then returns a localized success message.
 */
using EPiServer.Commerce.Reporting.Order;
using EPiServer.Framework.Localization;
using EPiServer.PlugIn;
using EPiServer.Scheduler;
using EPiServer.ServiceLocation;

namespace EPiServer.Commerce.Reporting.ScheduledJobs.Internal
{
    [ScheduledPlugIn(
       DisplayName = "Collect Subscription Data for Reports",
       Description = "Collect Subscription Data for Reports.",
       LanguagePath = "/Commerce/scheduledjobs/collectsubscriptionreportdatajob")]
    [ServiceConfiguration]
    public class CollectReportingSubscriptionJob : ScheduledJobBase
    {
        private readonly LocalizationService _localizationService;
        private readonly IReportingService _reportingService;
        private readonly ReportingTimeRangeOptions _options;

        public CollectReportingSubscriptionJob(
            LocalizationService localizationService, 
            IReportingService reportingService, 
            ReportingTimeRangeOptions options)
        {
            _localizationService = localizationService;
            _reportingService = reportingService;
            _options = options;
        }

        public override string Execute()
        {
            // An empty set of ranges fails the job with a localized error instead of reporting
            // success with no exports.
            if (!_options.SubscriptionTimeRangesInDays.Any())
            {
                throw new Exception(_localizationService.GetString("/Commerce/scheduledjobs/collectsubscriptionreportdatajob/incorrectsetting"));
            }
            
            var toDate = DateTime.UtcNow;
            // No data is saved first here. Each range goes straight to
            // ExportSubscriptionDataAsCsv, starting at midnight UTC of the day that many days
            // back, and the set's iteration order decides the export order.
            foreach (var timeRanges in _options.SubscriptionTimeRangesInDays)
            {
                var fromDate = toDate.AddDays(-timeRanges).Date;
                
                _reportingService.ExportSubscriptionDataAsCsv(fromDate, toDate);
            }
            return _localizationService.GetString("/Commerce/scheduledjobs/collectsubscriptionreportdatajob/successmessage");
        }
    }
}
