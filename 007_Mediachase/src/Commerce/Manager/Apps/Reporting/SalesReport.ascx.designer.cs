namespace Mediachase.Commerce.Manager.Apps.Reporting
{
public partial class SalesReport
    {
    protected global::System.Web.UI.WebControls.Literal Literal4;
    protected global::System.Web.UI.WebControls.DropDownList MarketFilter;
    protected global::System.Web.UI.WebControls.Literal Literal5;
    protected global::System.Web.UI.WebControls.DropDownList CurrencyFilter;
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
