/*
 * Lists every market in a sortable, pageable grid backed by a DataTable filled from the market
 * service. Data is reloaded and rebound on first load, on postbacks aimed at the command manager,
 * on paging and on sorting. After the page loads, a bind-grid flag, such as the one set after a
 * delete, also forces a reload and a refresh of the grid's update panel. Each row's key combines
 * MarketId and MarketName, which command handlers split back into those two parts.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Markets;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Config;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Markets.Market
{
	public class MarketList : BaseUserControl
	{
		protected CalretecListViewControl MarketsListView;

		protected void Page_Load(object sender, EventArgs e)
		{
			// The command manager's ID is compared with __EVENTTARGET case-sensitively; other
			// postbacks do not rebind here.
			if (!IsPostBack || String.Compare(Request.Form["__EVENTTARGET"], CommandManager.GetCurrent(Page).ID, false) == 0)
			{
				LoadDataAndDataBind(MarketsListView.CurrentListView.SortExpression);
			}
		}

		protected override void OnInit(EventArgs e)
		{
			MarketsListView.CurrentListView.PagePropertiesChanged += new EventHandler(CurrentListView_PagePropertiesChanged);
			MarketsListView.CurrentListView.Sorting += new EventHandler<ListViewSortEventArgs>(CurrentListView_Sorting);
			Page.LoadComplete += new EventHandler(Page_LoadComplete);

			base.OnInit(e);
		}

		private void CurrentListView_PagePropertiesChanged(object sender, EventArgs e)
		{
			LoadDataAndDataBind(MarketsListView.CurrentListView.SortExpression);
		}

		private void LoadDataAndDataBind(string sortExpression)
		{
			// Order matters: handlers read index 0 as the market id and index 1 as the name.
			MarketsListView.CurrentListView.PrimaryKeyId = CalretecListView.MakePrimaryKeyIdString(new string[] { "MarketId" , "MarketName" });

			var markets = ServiceLocator.Current.GetInstance<IMarketService>().GetAllMarkets();

			DataTable tbl = new DataTable();
			tbl.Columns.Add("MarketId", typeof(string));
			tbl.Columns.Add("MarketName", typeof(string));
			tbl.Columns.Add("MarketDescription", typeof(string));
			tbl.Columns.Add("IsEnabled", typeof(bool));
			tbl.Columns.Add("DefaultCurrency", typeof(string));
			tbl.Columns.Add("DefaultLanguage", typeof(string));
			tbl.Columns.Add("PricesIncludeTax", typeof(bool));

			foreach (IMarket market in markets)
			{
				DataRow dataRow = tbl.NewRow();
				dataRow["MarketId"] = market.MarketId.Value;
				dataRow["MarketName"] = market.MarketName;
				dataRow["MarketDescription"] = market.MarketDescription;
				dataRow["IsEnabled"] = market.IsEnabled;
				dataRow["DefaultCurrency"] = market.DefaultCurrency;
				dataRow["DefaultLanguage"] = market.DefaultLanguage;
				dataRow["PricesIncludeTax"] = market.PricesIncludeTax;

				tbl.Rows.Add(dataRow);
			}

			DataView dv = tbl.DefaultView;
			// An empty expression leaves rows in the order the service returned them; a value such
			// as "MarketName DESC" sorts the view without touching the table.
			dv.Sort = sortExpression;

			MarketsListView.DataSource = dv;

			DataBind();
		}

		private void Page_LoadComplete(object sender, EventArgs e)
		{
			// Runs after all control events, so a grid flag set by a command handler in the same
			// request is seen here.
			if (ManagementHelper.GetBindGridFlag(MarketsListView.CurrentListView.ID) || (String.Compare(Request.Form["__EVENTTARGET"], CommandManager.GetCurrent(Page).ID, false) == 0))
			{
				LoadDataAndDataBind(MarketsListView.CurrentListView.SortExpression);
				MarketsListView.MainUpdatePanel.Update();
			}
		}

		private void CurrentListView_Sorting(object sender, ListViewSortEventArgs e)
		{
			// Only a sortable column whose expression matches the requested one, ignoring case,
			// triggers a reload; a descending request on MarketName sorts by "MarketName DESC".
			foreach (ViewColumn col in MarketsListView.CurrentListView.GetAdminView().Columns)
			{
				if (col.AllowSorting && String.Compare(col.GetSortExpression(), e.SortExpression, true) == 0)
				{
					string newSortExpression = e.SortExpression + " " + ((e.SortDirection == SortDirection.Descending) ? "DESC" : "ASC");
					LoadDataAndDataBind(newSortExpression);
				}
			}
		}
	}
}
