namespace Mediachase.Commerce.Manager.Apps.Reporting
{
    public partial class ShippingReportViewer
    {
        protected global::Microsoft.Reporting.WebForms.ReportViewer MyReportViewer;
    }
}
