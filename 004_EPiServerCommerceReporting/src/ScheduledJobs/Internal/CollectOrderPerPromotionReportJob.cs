/*
 * Scheduled job that asks OrderPerPromotionDataReporter to record per-promotion order statistics,
 * then returns a localized success message. Whether inactive promotion items are included is taken
 * from ReportingOptions.
 */
using EPiServer.Commerce.Reporting.Order.Internal;
using EPiServer.Framework.Localization;
using EPiServer.PlugIn;
using EPiServer.Scheduler;
using EPiServer.ServiceLocation;

namespace EPiServer.Commerce.Reporting.ScheduledJobs.Internal
{
    [ScheduledPlugIn(
       DisplayName = "Collect Order Per Promotion Statistics",
       Description = "Collect Order Per Promotion Statistics Data.",
       LanguagePath = "/Commerce/scheduledjobs/collectorderperpromotionreport")]
    [ServiceConfiguration]
    public class CollectOrderPerPromotionReportJob : ScheduledJobBase
    {
        private readonly LocalizationService _localizationService;
        private readonly OrderPerPromotionDataReporter _orderPerPromotionDataReporter;
        private readonly bool _reportForInactivePromotionItems;

        public CollectOrderPerPromotionReportJob(
            LocalizationService localizationService,
            OrderPerPromotionDataReporter orderPerPromotionDataReporter,
            ReportingOptions reportingOptions)
        {
            _localizationService = localizationService;
            _orderPerPromotionDataReporter = orderPerPromotionDataReporter;
            // The flag is copied once at construction, so a later change to ReportingOptions does
            // not reach an existing job instance.
            _reportForInactivePromotionItems = reportingOptions.ReportForInactivePromotionItems;
        }

        public override string Execute()
        {
            // Any exception from the reporter propagates, so the success message is returned only
            // after reporting completes.
            _orderPerPromotionDataReporter.ReportStatistics(_reportForInactivePromotionItems);

            return _localizationService.GetString("/Commerce/scheduledjobs/collectorderperpromotionreport/successmessage");
        }
    }
}
