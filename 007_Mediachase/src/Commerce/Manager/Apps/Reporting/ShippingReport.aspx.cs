/*
 * Renders the shipping report in a local report viewer from a stored procedure, filtered by
 * market, currency, grouping interval and date range. The first load sets default dates and binds
 * the filters, then the report. Afterwards the search button and both filter change events rebind
 * the report. The currency list depends on the selected market, so a market change rebinds
 * currencies before the report.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using Mediachase.Data.Provider;
using Mediachase.Web.Console.Common;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Catalog.Dto;
using EPiServer.Commerce.Catalog.ContentTypes;
using Mediachase.Commerce.Manager.Core;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Storage;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Markets;

namespace Mediachase.Commerce.Manager.Apps.Reporting
{
	public partial class ShippingReport : ReportingBaseClass
	{
		#region Events

		protected override void OnInit(EventArgs e)
		{
            // Handlers are attached during init, so they exist when the drop-down change events
            // are raised later in a postback.
            MarketFilter.SelectedIndexChanged += new EventHandler(MarketFilter_SelectedIndexChanged);
			CurrencyFilter.SelectedIndexChanged += new EventHandler(CurrencyFilter_SelectedIndexChanged);

			base.OnInit(e);
		}
		protected void Page_Load(object sender, System.EventArgs e)
		{
            // Defaults apply only on the first request; postbacks keep the user's values.
            if (!IsPostBack)
            {
                // Set start and end date
                StartDate.Value = DateTime.Now.AddMonths(-1);
                EndDate.Value = DateTime.Now;
                // Drops the time of day so the end picker holds a date only.
                EndDate.Value = EndDate.Value.Date;                
                // Markets are bound before currencies because BindCurrencyFilter reads the
                // selected market.
                BindMarketFilter();
                BindCurrencyFilter();
                BindReport();
            }
		}



		#endregion

		#region Methods
		private void BindReport()
		{   
            // Runs the reporting stored procedure with the filter values and loads the result into
            // the ShippingReport table of a SalesDataSet.
            DataCommand cmd = OrderDataHelper.CreateTranDataCommand();
			cmd.CommandText = "[calretec_reporting_Shipping]";
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters = new DataParameters();
			cmd.Parameters.Add(new DataParameter("MarketId", MarketFilter.SelectedValue, DataParameterType.NVarChar));
			cmd.Parameters.Add(new DataParameter("CurrencyCode", CurrencyFilter.SelectedValue, DataParameterType.NVarChar));
			cmd.Parameters.Add(new DataParameter("interval", GroupBy.SelectedValue, DataParameterType.VarChar));
			// Only the date part counts: the start is local midnight converted to UTC.
			cmd.Parameters.Add(new DataParameter("startdate", StartDate.Value.Date.ToUniversalTime(), DataParameterType.DateTime));
			// The end covers its whole day: day D becomes D 23:59:59 local time, then UTC.
			cmd.Parameters.Add(new DataParameter("enddate", EndDate.Value.Date.AddDays(1).AddSeconds(-1).ToUniversalTime(), DataParameterType.DateTime));
			int delta_st, delta_dt;
			// GetDaylightSavingsOffsets is inherited from ReportingBaseClass; its two values go to
			// the stored procedure as integer parameters.
			GetDaylightSavingsOffsets(out delta_st, out delta_dt);
			cmd.Parameters.Add(new DataParameter("offset_st", delta_dt, DataParameterType.Int));
			cmd.Parameters.Add(new DataParameter("offset_dt", delta_st, DataParameterType.Int));

			cmd.TableMapping = DataHelper.MapTables(new string[] { "ShippingReport" });
			cmd.DataSet = new Web.Console.Reporting.DataSources.SalesDataSet();

			DataResult result = Data.Provider.DataService.LoadDataSet(cmd);
			Microsoft.Reporting.WebForms.ReportDataSource datasource = new Microsoft.Reporting.WebForms.ReportDataSource();
			datasource.Name = "ShippingReport";
			datasource.Value = ((Web.Console.Reporting.DataSources.SalesDataSet)result.DataSet).ShippingReport;
			// Clearing first keeps a rebind from adding a second source; the name "ShippingReport"
			// is what the report definition looks its data up by.
			MyReportViewer.LocalReport.DataSources.Clear();
			MyReportViewer.LocalReport.DataSources.Add(datasource);
			// The report definition is resolved under the page's Reports folder.
			MyReportViewer.LocalReport.ReportPath = MapPath("Reports\\Shipping.rdlc");
			MyReportViewer.DataBind();
		}

		protected void MyReportViewer_BookmarkNavigation(object sender, Microsoft.Reporting.WebForms.BookmarkNavigationEventArgs e)
		{
            // The bookmark id is used as a catalog entry code; when an entry is found, the user is
            // redirected to the URL from ManagementHelper.GetEntryUrl, and the viewer's navigation
            // is cancelled in both cases.
            var entryDto = CatalogContext.Current.GetCatalogEntryDto(e.BookmarkId);
            if (entryDto.CatalogEntry.Count > 0)
			{
				e.Cancel = true;
                Response.Redirect(ManagementHelper.GetEntryUrl(entryDto.CatalogEntry[0].CatalogEntryId, entryDto.CatalogEntry[0].ClassTypeId));
			}
			e.Cancel = true;
		}


		#endregion

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            BindReport();
        }

		private void MarketFilter_SelectedIndexChanged(object sender, EventArgs e)
		{
            // Currencies are rebound first so the report uses a currency that belongs to the new
            // market.
            BindCurrencyFilter();
            BindReport();
		}

		private void CurrencyFilter_SelectedIndexChanged(object sender, EventArgs e)
		{
			BindReport();
		}

        private void BindMarketFilter()
        {
            MarketFilter.Items.Clear();
            // The "all markets" entry has an empty value, which BindCurrencyFilter and the stored
            // procedure receive as the market id.
            MarketFilter.Items.Add(new ListItem(Resources.SharedStrings.Markets_All, String.Empty));
            foreach(IMarket market in ServiceLocator.Current.GetInstance<IMarketService>().GetAllMarkets())
            {
                MarketFilter.Items.Add(new ListItem(market.MarketName, market.MarketId.Value));
            }
            
            MarketFilter.DataBind();
        }

        private void BindCurrencyFilter()
        {
            CurrencyDto.CurrencyDataTable currencies = new CurrencyDto.CurrencyDataTable();
            CurrencyDto curencyDto = CatalogContext.Current.GetCurrencyDto();
            // An empty market shows every currency. Otherwise only that market's currencies are
            // listed, copied into a new table because a DataRow belongs to a single table, in the
            // order of the market's currency list.
            if (String.IsNullOrEmpty(this.MarketFilter.SelectedValue))
            {
                this.CurrencyFilter.DataSource = curencyDto.Currency;
            }
            else
            {
                var market = ServiceLocator.Current.GetInstance<IMarketService>().GetMarket(new MarketId(this.MarketFilter.SelectedValue));
                foreach (Currency marketCurrency in market.Currencies)
                {
                    foreach (DataRow currency in curencyDto.Currency.Rows)
                    {
                        // Currency codes are matched ignoring case.
                        if (marketCurrency.CurrencyCode.Equals(currency["CurrencyCode"].ToString(), StringComparison.OrdinalIgnoreCase))
                        {
                            DataRow newRow = currencies.NewRow();
                            newRow.ItemArray = currency.ItemArray;
                            currencies.Rows.Add(newRow);
                        }
                    }
                }
                this.CurrencyFilter.DataSource = currencies;
            }
            this.CurrencyFilter.DataBind();
		}
    }
}
