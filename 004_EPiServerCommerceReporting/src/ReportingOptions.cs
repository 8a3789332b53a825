using EPiServer.ServiceLocation;

namespace EPiServer.Commerce.Reporting;

/// <summary>
/// Bound from the "Commerce" configuration section; the promotion report job reads
/// ReportForInactivePromotionItems once, when it is constructed.
/// </summary>
[Options(ConfigurationSection = "Commerce")]
public class ReportingOptions
{
    /// <summary>
    /// Get or set if event driven report should be enabled or not.
    /// </summary>
    public bool EnableEventDrivenOrderReporting { get; set; }

    /// <summary>
    ///  Get or set timeout value in second when read order per promotion data from database.
    /// </summary>
    public int OrderPerPromotionReportDataTimeout { get; set; } = 30;

    /// <summary>
    /// Get or set whether to report for the Promotion items that are inactive
    /// </summary>
    public bool ReportForInactivePromotionItems { get; set; }
}
