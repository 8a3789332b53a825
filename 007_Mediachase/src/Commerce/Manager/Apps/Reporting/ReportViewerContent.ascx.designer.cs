namespace Mediachase.Commerce.Manager.Apps.Reporting
    {
    public partial class ReportViewerContent
        {
        protected global::Microsoft.Reporting.WebForms.ReportViewer MyReportViewer;
        }
    }
