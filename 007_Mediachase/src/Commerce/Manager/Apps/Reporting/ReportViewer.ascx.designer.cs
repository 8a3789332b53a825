namespace Mediachase.Commerce.Manager.Apps.Reporting
    {
    public partial class ReportViewer
        {
        protected global::System.Web.UI.WebControls.PlaceHolder ReportFilter;
        protected global::Mediachase.Commerce.Manager.Apps.Reporting.ReportViewerContent ReportViewerContent1;
        }
    }
