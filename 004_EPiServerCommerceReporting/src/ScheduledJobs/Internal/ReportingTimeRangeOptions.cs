/*
 * Day counts bound to the Commerce configuration section; each set starts with 90 and, being a
 * HashSet, ignores duplicate values.
 */
using EPiServer.ServiceLocation;

namespace EPiServer.Commerce.Reporting.ScheduledJobs.Internal
{
    [Options(ConfigurationSection = "Commerce")]
    public class ReportingTimeRangeOptions
    {
        public HashSet<int> TimeRangesInDays { get; } = new HashSet<int>
        {
            90
        };

        public HashSet<int> SubscriptionTimeRangesInDays { get; } = new HashSet<int>
        {
            90
        };
    }
}
