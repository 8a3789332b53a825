/*
 * Lists the catalogs in an admin list view, sorted by the view's current sort expression. OnInit
 * wires the paging, sorting and LoadComplete handlers. Page_Load binds on the first request or
 * when the command manager raised the postback, and Page_LoadComplete rebinds after the other
 * events when the grid-rebind flag is set. The field _StartRowIndex carries the pager position
 * between these handlers within one request. Every path ends in InitDataSource, which loads the
 * catalog table, sorts it and binds it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Web.Console.BaseClasses;

using Mediachase.Web.Console.Controls;
using Mediachase.BusinessFoundation;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Catalog
{
	/// <summary>
	/// Summary description for ManageCatalog.
	/// </summary>
	public class ManageCatalog : CatalogBaseUserControl
	{
		/// <summary>
		/// Pager start row for the current request: taken from the pager on postback, updated by
		/// the paging event and reset to 0 when a valid sort is applied.
		/// </summary>
		private int _StartRowIndex = 0;
		protected Mediachase.Commerce.Manager.Core.Controls.CalretecListViewControl MyListView;

		#region GetmaximumRows
		protected int GetMaximumRows()
		{
			// Uses the page size saved for this view id, or 20 rows when none is saved.
			return CalretecListView.GetSavedPageSize(Page, this.MyListView.ViewId, 20);
		}
		#endregion

		#region Page_Load
		protected void Page_Load(object sender, EventArgs e)
		{
			// Binds only on first load or when the postback target equals the command manager's
			// id, so other postbacks keep what is already bound.
			if (!IsPostBack || String.Compare (Request.Form["__EVENTTARGET"], CommandManager.GetCurrent(Page).ID, false) == 0)
			{
				string sortExpr = String.Empty;
				if (!IsPostBack)
				{
					// Set only on first load; the key column name is expected to persist across
					// postbacks.
					this.MyListView.CurrentListView.PrimaryKeyId = "CatalogId";
				}
				else
				{
					// Save StartRowIndex
					_StartRowIndex = MyListView.CurrentPager.StartRowIndex;

					// Reuses the current sort so a command-triggered rebind keeps the user's
					// order.
					sortExpr = MyListView.CurrentListView.SortExpression;
				}

				InitDataSource(_StartRowIndex, this.GetMaximumRows(), true, sortExpr);

				this.DataBind();
			}
		}
		#endregion

		#region ManageCatalog Initialize
		protected override void OnInit(EventArgs e)
		{
			ScriptManager SM = ScriptManager.GetCurrent(Page);
			// AsyncPostBackTimeout is in seconds, so partial postbacks here may run up to 32000
			// seconds before timing out.
			SM.AsyncPostBackTimeout = 32000;
			this.MyListView.CurrentListView.PagePropertiesChanged += new EventHandler(this.CurrentListView_PagePropertiesChanged);
			this.MyListView.CurrentListView.PagePropertiesChanging += new EventHandler<PagePropertiesChangingEventArgs>(this.CurrentListView_PagePropertiesChanging);
			this.MyListView.CurrentListView.Sorting += new EventHandler<ListViewSortEventArgs>(this.CurrentListView_Sorting);

			// Hooked on the page so Page_LoadComplete runs after all control events of this
			// request.
			this.Page.LoadComplete += new EventHandler(Page_LoadComplete);
			base.OnInit(e);
		}
		#endregion

		#region Page_LoadComplete
		private void Page_LoadComplete(object sender, System.EventArgs e)
		{
			// We need to bind data after all events. Such as Delete or Write
			if ((Web.Console.Common.ManagementHelper.GetBindGridFlag(MyListView.CurrentListView.ID))
				|| String.Compare(Request.Form["__EVENTTARGET"], CommandManager.GetCurrent(Page).ID, false) == 0)
			{
				// Rebinds with the saved start row and current sort; without the Update call the
				// async postback would not redraw the panel.
				InitDataSource(_StartRowIndex, this.GetMaximumRows(), true, MyListView.CurrentListView.SortExpression);

				MyListView.MainUpdatePanel.Update();
			}
		}
		#endregion

		#region CurrentListView_PagePropertiesChanging
		private void CurrentListView_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
		{
			// Captures the new start row before PagePropertiesChanged rebinds with it.
			_StartRowIndex = e.StartRowIndex;
		}
		#endregion

		#region CurrentListView_PagePropertiesChanged
		private void CurrentListView_PagePropertiesChanged(object sender, EventArgs e)
		{
			InitDataSource(_StartRowIndex, this.GetMaximumRows(), true, MyListView.CurrentListView.SortExpression);
		}
		#endregion

		#region CurrentListView_Sorting
		private void CurrentListView_Sorting(object sender, ListViewSortEventArgs e)
		{
			// Let's check, if sort expression exist
			foreach (Web.Console.Config.ViewColumn curCol in MyListView.CurrentListView.GetAdminView().Columns)
			{
				// Accepts only a sortable column whose sort expression matches case-insensitively,
				// so sort strings sent by the client reach DataView.Sort only when they name a
				// configured column.
				if (curCol.AllowSorting && String.Compare(curCol.GetSortExpression(), e.SortExpression, true) == 0)
				{
					// correct sort expression was found
					_StartRowIndex = 0;
					// For example, column "Name" sorted descending yields "Name DESC"; any other
					// direction gives "ASC".
					string sortExp = e.SortExpression + " " + ((e.SortDirection == SortDirection.Descending) ? "DESC" : "ASC");

					InitDataSource(_StartRowIndex, this.GetMaximumRows(), true, sortExp);
				}
			}
		}
		#endregion

		#region InitDataSource
		private void InitDataSource(int startRowIndex, int recordsCount, bool returnTotalCount, string orderByClause)
		{
            // Get catalog names and id
			CatalogDto dst = CatalogContext.Current.GetCatalogDto();

            // If the DTO has no Catalog table, nothing is assigned or bound and the list keeps its
            // earlier data.
            if (dst.Catalog != null)
            {
                DataView dv = dst.Catalog.DefaultView;
                // An empty string leaves the view unsorted; a column name not in the table makes
                // DataView.Sort throw.
                dv.Sort = orderByClause;
                MyListView.DataSource = dv;

                // Binds the whole user control, not only the list view.
                this.DataBind();
            }
		}
		#endregion
	}
}
