namespace Mediachase.Commerce.Manager.Apps.Reporting
{
public partial class CustomerNumOrdersReport
    {
    protected global::System.Web.UI.WebControls.Literal Literal1;
    protected global::Mediachase.Commerce.Manager.Core.Controls.CalendarDatePicker StartDate;
    protected global::System.Web.UI.WebControls.Literal Literal2;
    protected global::Mediachase.Commerce.Manager.Core.Controls.CalendarDatePicker EndDate;
    protected global::System.Web.UI.WebControls.Literal Literal3;
    protected global::System.Web.UI.WebControls.DropDownList GroupBy;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::Microsoft.Reporting.WebForms.ReportViewer MyReportViewer;
    }
}
