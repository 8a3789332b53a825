/*
 * Lists the meta fields of the catalog metadata context, filtered by the FieldNamespace query
 * string value. Page_Load and the paging and sorting handlers all lead to LoadDataAndDataBind,
 * which builds the field table, applies the sort, sets the Id key column and binds.
 * Page_LoadComplete rebinds and refreshes the update panel only on postbacks that set the
 * grid-rebind flag.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Manager.Core;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.BusinessFoundation;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Common;

using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Catalog
{
	/// <summary>
	///		Summary description for CatalogMetaFieldList.
	/// </summary>
	public class MetaFieldList : CatalogBaseUserControl
	{
		protected Mediachase.Commerce.Manager.Core.Controls.CalretecListViewControl MyListView;

		public string FieldNamespace
		{
			get
			{
				// Empty string when the query string has no FieldNamespace parameter.
				return ManagementHelper.GetValueFromQueryString("FieldNamespace", String.Empty);
			}
		}

		#region Page_Load
		protected void Page_Load(object sender, EventArgs e)
		{
			// Binds on the first request or on a postback raised by the command manager; other
			// postbacks keep what is already bound.
			if (!IsPostBack || String.Compare(Request.Form["__EVENTTARGET"], CommandManager.GetCurrent(Page).ID, false) == 0)
			{
				LoadDataAndDataBind(MyListView.CurrentListView.SortExpression);
			}
		}

		private void LoadDataAndDataBind(string sortExpression)
		{
			// Set on each bind, using the key string the list view helper builds from "Id".
			MyListView.CurrentListView.PrimaryKeyId = Web.Console.Controls.CalretecListView.MakePrimaryKeyIdString("Id");

			// Get metaFields
			DataView dv = MetaDataPlusHelper.GetMetaFieldsDataSource(Commerce.Catalog.CatalogContext.MetaDataContext, FieldNamespace).DefaultView;
			// An empty sort leaves table order; a value such as "Name ASC" orders by that column.
			dv.Sort = sortExpression;
			MyListView.DataSource = dv;

			// Bind data.
			MyListView.DataBind();
		}
		#endregion

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			this.MyListView.CurrentListView.PagePropertiesChanged += new EventHandler(CurrentListView_PagePropertiesChanged);
			this.MyListView.CurrentListView.Sorting += new EventHandler<ListViewSortEventArgs>(CurrentListView_Sorting);
			// Lets Page_LoadComplete rebind after command events such as delete have run.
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
				// Only sortable columns with a case-insensitive match are applied; an unknown
				// expression leaves the list as bound.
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
			if (IsPostBack && Web.Console.Common.ManagementHelper.GetBindGridFlag(MyListView.CurrentListView.ID))
			{
				// Unlike Page_Load, a command-manager postback alone does not trigger this; it
				// needs a postback with the rebind flag set.
				LoadDataAndDataBind(MyListView.CurrentListView.SortExpression);
				// Redraws the update panel so an async postback shows the rebound list.
				MyListView.MainUpdatePanel.Update();
			}
		}
		#endregion
	}
}
