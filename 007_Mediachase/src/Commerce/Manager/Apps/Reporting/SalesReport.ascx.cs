/*
 * Renders a sales report in a local ReportViewer, filtered by market, currency, date range and
 * grouping interval. The first request sets default dates and binds the market list, that market's
 * currency list and then the report; later requests rebind only through the search button or the
 * dropdown handlers wired in OnInit. BindReport passes the filters and ReportingBaseClass's
 * daylight-saving offsets to a stored procedure and gives the resulting typed table to the viewer.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Reporting.WebForms;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Core.Dto;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Reporting.DataSources;
using Mediachase.Commerce.Orders;
using System.Data;
using Mediachase.Data.Provider;
using Mediachase.Commerce.Storage;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Catalog.Dto;
using EPiServer.ServiceLocation;
using CurrencyDto = Mediachase.Commerce.Catalog.Dto.CurrencyDto;

namespace Mediachase.Commerce.Manager.Apps.Reporting
{
public partial class SalesReport : ReportingBaseClass
    {
    /// <summary>
    /// Handlers are attached on every request because event wiring is not kept across postbacks.
    /// </summary>
    protected override void OnInit(EventArgs e)
        {
        MarketFilter.SelectedIndexChanged += MarketFilter_SelectedIndexChanged;
        CurrencyFilter.SelectedIndexChanged += CurrencyFilter_SelectedIndexChanged;
        base.OnInit(e);
        }

	protected void Page_Load(object sender, EventArgs e)
		{
        // Defaults and list bindings happen only once; on postback the controls keep their posted
        // values.
        if (!this.IsPostBack)
            {
            this.StartDate.Value = DateTime.Now.AddMonths(-1);
            this.EndDate.Value = DateTime.Now;

            // Cutting the end to midnight here, and adding a day minus a second in BindReport,
            // makes the default window end at 23:59:59 today.
            this.EndDate.Value = this.EndDate.Value.Date;

            BindMarketFilter();
            BindCurrencyFilter();
            BindReport();
            }
		}


    private void BindReport()
        {
        DataCommand command = OrderDataHelper.CreateTranDataCommand();
        command.CommandText = "[calretec_reporting_SaleReport]";
        command.CommandType = CommandType.StoredProcedure;
        command.Parameters = new DataParameters();
        command.Parameters.Add(new DataParameter("MarketId", this.MarketFilter.SelectedValue, DataParameterType.NVarChar));
        command.Parameters.Add(new DataParameter("CurrencyCode", this.CurrencyFilter.SelectedValue, DataParameterType.NVarChar));
        command.Parameters.Add(new DataParameter("interval", this.GroupBy.SelectedValue, DataParameterType.VarChar));
        // Both dates are cut to midnight, so a default load runs from midnight one month back
        // through 23:59:59 of the end day, and both values are then converted to UTC.
        command.Parameters.Add(new DataParameter("startdate", this.StartDate.Value.Date.ToUniversalTime(), DataParameterType.DateTime));
        command.Parameters.Add(new DataParameter("enddate", this.EndDate.Value.Date.AddDays(1).AddSeconds(-1).ToUniversalTime(), DataParameterType.DateTime));
        
        int offset_dt;
        int offset_st;
        // These are whole-hour server offsets, with the standard one lowered by an hour while
        // daylight saving is in effect; see ReportingBaseClass.
        GetDaylightSavingsOffsets(out offset_dt, out offset_st);

        command.Parameters.Add(new DataParameter("offset_st", offset_st, DataParameterType.Int));
        command.Parameters.Add(new DataParameter("offset_dt", offset_dt, DataParameterType.Int));
        // The mapped table name, the typed table read below and the data source name all have to
        // agree, since the report definition finds its data by name.
        command.TableMapping = DataHelper.MapTables(new[] { "SalesReport" });
        command.DataSet = new SalesDataSet();
        DataResult ds = DataService.LoadDataSet(command);

        ReportDataSource reportDataSource = new ReportDataSource();
        reportDataSource.Name = "SalesReport";
        reportDataSource.Value = ((SalesDataSet)ds.DataSet).SalesReport;

        // Clear existing data sources
        this.MyReportViewer.LocalReport.DataSources.Clear();
        // Without the clear above, each rebind would add another source with the same name.
        this.MyReportViewer.LocalReport.DataSources.Add(reportDataSource);
        this.MyReportViewer.LocalReport.ReportPath = this.MapPath("Reports\\Sales.rdlc");
        this.MyReportViewer.DataBind();
        }

    protected void MyReportViewer_BookmarkNavigation(object sender, BookmarkNavigationEventArgs e)
        {
        CatalogEntryDto dto = CatalogContext.Current.GetCatalogEntryDto(e.BookmarkId);
        if (dto.CatalogEntry.Count > 0)
            {
            e.Cancel = true;
            // Reached only when the bookmark id resolves to a catalog entry; the one-argument
            // Redirect ends the response, so the cancel below covers only the no-match case.
            Response.Redirect(ManagementHelper.GetEntryUrl(dto.CatalogEntry[0].CatalogEntryId, dto.CatalogEntry[0].ClassTypeId));
            }

        e.Cancel = true;
        }

    void MarketFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
        // Currencies are rebound first so BindReport reads a currency from the new market's list.
        BindCurrencyFilter();
        BindReport();
        }

    void CurrencyFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
        BindReport();
        }

    #region HUB Methods

    /// <summary>
    /// Bind Market dropdown list
    /// </summary>
    private void BindMarketFilter()
        {
        MarketFilter.Items.Clear();
        // The empty value stands for all markets: BindCurrencyFilter then lists every currency and
        // BindReport sends an empty MarketId.
        this.MarketFilter.Items.Add(new ListItem(Resources.SharedStrings.Markets_All, string.Empty));

        var marketService = ServiceLocator.Current.GetInstance<IMarketService>();

        foreach (var market in marketService.GetAllMarkets())
            {
            this.MarketFilter.Items.Add(new ListItem(market.MarketName, market.MarketId.Value));
            }

        this.MarketFilter.DataBind();
        }

    /// <summary>
    /// Bind Currency dropdown list
    /// </summary>
    private void BindCurrencyFilter()
        {
        CurrencyDto.CurrencyDataTable table = new CurrencyDto.CurrencyDataTable();

        var currencyDto = CatalogContext.Current.GetCurrencyDto();

        if (string.IsNullOrEmpty(MarketFilter.SelectedValue))
            {
            CurrencyFilter.DataSource = currencyDto.Currency;
            }
        else
            {
            var marketService = ServiceLocator.Current.GetInstance<IMarketService>();

            // For each market currency the full currency table is scanned with a case-insensitive
            // code match; the result follows the market's currency order, and a code without a row
            // is left out.
            foreach (Currency cur in marketService.GetMarket(new MarketId(MarketFilter.SelectedValue)).Currencies)
                {
                foreach (DataRow dr in currencyDto.Currency.Rows)
                    {
                    if (cur.CurrencyCode.Equals(dr["CurrencyCode"].ToString(), StringComparison.OrdinalIgnoreCase))
                        {
                        DataRow drNew = table.NewRow();
                        // A row cannot be added to two tables, so its values are copied into a
                        // fresh row of the same typed schema.
                        drNew.ItemArray = dr.ItemArray;

                        table.Rows.Add(drNew);
                        }
                    }
                }

            CurrencyFilter.DataSource = table;
            }
        CurrencyFilter.DataBind();
        }
    #endregion

    protected void btnSearch_Click(object sender, EventArgs e)
        {
        this.BindReport();
        }
    }
}
