/*
 * Renders the customer order-count report in a local ReportViewer for a date range and grouping
 * interval. The first request sets a default one-month window and binds at once; afterwards only
 * the search button rebinds, and clicking a report bookmark that resolves to a catalog entry
 * redirects to that entry.
 */
using System;
using Microsoft.Reporting.WebForms;
using System.Data.SqlTypes;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Web.Console.Reporting.DataSources;
using Mediachase.Commerce.Orders;
using Mediachase.Data.Provider;
using System.Data;
using Mediachase.Commerce.Storage;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Apps.Reporting
{
public partial class CustomerNumOrdersReport : System.Web.UI.UserControl
    {
    protected void Page_Load(object sender, EventArgs e)
        {
        if (!this.IsPostBack)
            {
            this.StartDate.Value = DateTime.Now.AddMonths(-1);
            // End keeps the current time here, but BindReport uses only its date part.
            this.EndDate.Value = DateTime.Now;

            BindReport();
            }
        }

    private void BindReport()
        {
        DataCommand command = OrderDataHelper.CreateTranDataCommand();
        command.CommandText = "[calretec_reporting_CustomerNumOrders]";
        command.CommandType = CommandType.StoredProcedure;
        command.Parameters = new DataParameters();
        command.Parameters.Add(new DataParameter("interval", GroupBy.SelectedValue, DataParameterType.VarChar));
        // Start keeps its time of day, so the default window starts one month back at the current
        // time.
        command.Parameters.Add(new DataParameter("startdate", StartDate.Value.ToUniversalTime(), DataParameterType.DateTime));
        // The end day's midnight plus one day minus a second gives 23:59:59, so the whole end day
        // is included before conversion to UTC.
        command.Parameters.Add(new DataParameter("enddate", EndDate.Value.Date.AddDays(1).AddSeconds(-1).ToUniversalTime(), DataParameterType.DateTime));
        command.TableMapping = DataHelper.MapTables(new[] { "CustomerNumOrdersReport" });
        command.DataSet = new CustomersDataSet();
        DataResult ds = DataService.LoadDataSet(command);
        ReportDataSource reportDataSource = new ReportDataSource();
        reportDataSource.Name = "CustomerNumOrdersReport";
        reportDataSource.Value = ((CustomersDataSet)ds.DataSet).CustomerNumOrdersReport;
        // Clear existing data sources
        this.MyReportViewer.LocalReport.DataSources.Clear();
        // Clearing first keeps a single source of this name across repeated binds; the name must
        // match the one the report definition expects.
        this.MyReportViewer.LocalReport.DataSources.Add(reportDataSource);
        this.MyReportViewer.LocalReport.ReportPath = this.MapPath("Reports\\CustomerNumOrders.rdlc");
        this.MyReportViewer.DataBind();
        }

    protected void MyReportViewer_BookmarkNavigation(object sender, BookmarkNavigationEventArgs e)
        {
        CatalogEntryDto dto = CatalogContext.Current.GetCatalogEntryDto(e.BookmarkId);
        if (dto.CatalogEntry.Count > 0)
            {
            e.Cancel = true;
            // The one-argument Redirect ends the response, so the cancel below only takes effect
            // when no entry matched.
            Response.Redirect(ManagementHelper.GetEntryUrl(dto.CatalogEntry[0].CatalogEntryId, dto.CatalogEntry[0].ClassTypeId));
            }

        e.Cancel = true;
        }

    protected void btnSearch_Click(object sender, EventArgs e)
        {
        this.BindReport();
        }
    }
}
