using System;
using System.Data;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;

namespace Mediachase.Commerce.Manager.Order
{
	/// <summary>
	/// Admin grid of countries. It follows the same load, sort, paging and refresh rules as the
	/// return reasons list.
	/// </summary>
	public class Countries : Mediachase.Web.Console.BaseClasses.BaseUserControl
	{
		protected Mediachase.Commerce.Manager.Core.Controls.CalretecListViewControl MyListView;

		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// The first bind uses an empty sort, which is the DataView's default order, not the
			// list view's stored SortExpression.
			if (!IsPostBack || String.Compare(this.Request.Form["__EVENTTARGET"], Mediachase.BusinessFoundation.CommandManager.GetCurrent(this.Page).ID, false) == 0)
				LoadDataAndDataBind(String.Empty);
		}
		/// <summary>
		/// Handles the Sorting event of the CurrentListView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Web.UI.WebControls.ListViewSortEventArgs"/> instance containing the event data.</param>
		void CurrentListView_Sorting(object sender, System.Web.UI.WebControls.ListViewSortEventArgs e)
		{
			// Loop throught columns and define the current one
            foreach (Mediachase.Web.Console.Config.ViewColumn viewcol in MyListView.CurrentListView.GetAdminView().Columns)
			{
				// Only a sortable column whose expression matches case-insensitively triggers a
				// rebind. Otherwise nothing is bound.
				if (viewcol.AllowSorting && string.Compare(viewcol.GetSortExpression(), e.SortExpression, true) == 0)
				{
					// Found and bind to collection
					string sortString = String.Format("{0} {1}", e.SortExpression, e.SortDirection == System.Web.UI.WebControls.SortDirection.Descending ? "DESC" : "ASC");
					// For example, "Name" ascending binds with "Name ASC".
					LoadDataAndDataBind(sortString);
				}
			}
		}

		/// <summary>
		/// Handles the LoadComplete event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		void Page_LoadComplete(object sender, System.EventArgs e)
		{
            // This runs after event handlers, so a command's changes are shown. A command-target
            // postback binds in Page_Load and again here.
            if ((IsPostBack && Mediachase.Web.Console.Common.ManagementHelper.GetBindGridFlag(MyListView.CurrentListView.ID)) || String.Compare(this.Request.Form["__EVENTTARGET"], Mediachase.BusinessFoundation.CommandManager.GetCurrent(this.Page).ID, false) == 0)
			{
                LoadDataAndDataBind(MyListView.CurrentListView.SortExpression);
				MyListView.MainUpdatePanel.Update();
			}
		}

		/// <summary>
		/// Handles the PagePropertiesChanged event of the CurrentListView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		void CurrentListView_PagePropertiesChanged(object sender, System.EventArgs e)
		{
            // Paging keeps the current sort so the new page is cut from the same ordering.
            LoadDataAndDataBind(MyListView.CurrentListView.SortExpression);
		}

        /// <summary>
        /// Loads the data to display and binds to list view
        /// </summary>
        /// <param name="sortExpression">The sort expression.</param>
        private void LoadDataAndDataBind(string sortExpression)
        {   			
            CountryDto countriesDto = CountryManager.GetCountries(true);

            // A null table leaves the previous data source in place, and DataBind still runs.
            if (countriesDto.Country != null)
            {
                DataView dv = countriesDto.Country.DefaultView;
                dv.Sort = sortExpression;
                this.MyListView.DataSource = dv;
            }
            this.MyListView.CurrentListView.PrimaryKeyId = Mediachase.Web.Console.Controls.CalretecListView.MakePrimaryKeyIdString("CountryId");
            this.MyListView.DataBind();
        }

		/// <summary>
		/// Raises the <see cref="E:Init"/> event.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		override protected void OnInit(EventArgs e)
		{
			// Wired in OnInit so the handlers exist before postback events fire.
			MyListView.CurrentListView.Sorting += new EventHandler<ListViewSortEventArgs>(this.CurrentListView_Sorting);
			this.Page.LoadComplete += new EventHandler(this.Page_LoadComplete);
            MyListView.CurrentListView.PagePropertiesChanged += new EventHandler(this.CurrentListView_PagePropertiesChanged);
			base.OnInit(e);
		}
	}
}
