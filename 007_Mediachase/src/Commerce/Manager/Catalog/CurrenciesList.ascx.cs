/*
 * Shows the currency list after checking that the user may view currencies. Each load path leads
 * to LoadDataAndDataBind: the first request, a command-manager postback, paging, sorting and a
 * flagged rebind in Page_LoadComplete. That method fetches the currency table, applies the sort,
 * sets the key column and binds the list view. Page_LoadComplete also refreshes the update panel
 * so async postbacks redraw the list.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Web.Console.BaseClasses;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Catalog
{
	/// <summary>
	///		Summary description for CurrenciesList.
	/// </summary>
	public class CurrenciesList : CatalogBaseUserControl
	{
		protected Mediachase.Commerce.Manager.Core.Controls.CalretecListViewControl MyListView;

		#region Page_Load
		protected void Page_Load(object sender, EventArgs e)
		{
			// Runs on every request, postbacks included, before any data is loaded.
			this.ValidatePermission(x => x.Catalog.CurrencyView);

			if (!IsPostBack || String.Compare(Request.Form["__EVENTTARGET"], CommandManager.GetCurrent(Page).ID, false) == 0)
			{
				LoadDataAndDataBind(MyListView.CurrentListView.SortExpression);
			}
		}

		private void LoadDataAndDataBind(string sortExpression)
		{
			Mediachase.Commerce.Catalog.Dto.CurrencyDto dst = CurrencyManager.GetCurrencyDto();

			// When the DTO has no Currency table the data source is left as it was, yet the list
			// is still bound.
			if (dst.Currency != null)
			{
				DataView dv = dst.Currency.DefaultView;
				dv.Sort = sortExpression;
				MyListView.DataSource = dv;
			}

			// The key column is set on every bind, not only on first load.
			MyListView.CurrentListView.PrimaryKeyId = Mediachase.Web.Console.Controls.CalretecListView.MakePrimaryKeyIdString("CurrencyId");

			// Bind data.
			this.MyListView.DataBind();
		}
		#endregion
		

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			this.MyListView.CurrentListView.PagePropertiesChanged += new EventHandler(CurrentListView_PagePropertiesChanged);
			this.MyListView.CurrentListView.Sorting += new EventHandler<ListViewSortEventArgs>(this.CurrentListView_Sorting);
			// Registered so Page_LoadComplete runs after this request's command events.
			this.Page.LoadComplete += new EventHandler(Page_LoadComplete);
			base.OnInit(e);
		}
		#endregion

		#region CurrentListView_PagePropertiesChanged
		private void CurrentListView_PagePropertiesChanged(object sender, EventArgs e)
		{
			LoadDataAndDataBind(MyListView.CurrentListView.SortExpression);
		}
		#endregion

		#region CurrentListView_Sorting
		private void CurrentListView_Sorting(object sender, ListViewSortEventArgs e)
		{
			// Let's check, if sort expression exist
			foreach (Web.Console.Config.ViewColumn curCol in MyListView.CurrentListView.GetAdminView().Columns)
			{
				// Only a sortable column whose expression matches case-insensitively is used; for
				// example, "Code" descending becomes "Code DESC".
				if (curCol.AllowSorting && String.Compare(curCol.GetSortExpression(), e.SortExpression, true) == 0)
				{
					// correct sort expression was found
					string sortExp = e.SortExpression + " " + ((e.SortDirection == SortDirection.Descending) ? "DESC" : "ASC");

                    LoadDataAndDataBind(sortExp);
				}
			}
		}
		#endregion

		#region Page_LoadComplete
		private void Page_LoadComplete(object sender, System.EventArgs e)
		{
			// We need to bind data after all events. Such as Delete or Write
			if ((IsPostBack && Web.Console.Common.ManagementHelper.GetBindGridFlag(MyListView.CurrentListView.ID))
				|| String.Compare(Request.Form["__EVENTTARGET"], CommandManager.GetCurrent(Page).ID, false) == 0)
			{
				// Rebinds only on a flagged postback or a command-manager postback; the Update
				// call then redraws the panel on an async request.
				LoadDataAndDataBind(MyListView.CurrentListView.SortExpression);

				MyListView.MainUpdatePanel.Update();
			}
		}
		#endregion
	}
}
