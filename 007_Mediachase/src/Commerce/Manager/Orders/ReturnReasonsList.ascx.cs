namespace Mediachase.Commerce.Manager.Orders
{
    using System;
    using System.Web.UI.WebControls;
    using Mediachase.BusinessFoundation;
    using Mediachase.Commerce.Orders.Dto;
    using Mediachase.Commerce.Orders.Managers;
    using Mediachase.Web.Console.BaseClasses;
    using Mediachase.Web.Console.Common;
    using Mediachase.Web.Console.Config;
    using Mediachase.Web.Console.Controls;

    /// <summary>
    /// Admin grid of return reasons. It rebinds on first load, on postbacks raised by the page's
    /// command manager, on paging and sorting, and when the bind-grid flag is set.
    /// </summary>
    public class ReturnReasonsList : OrderBaseUserControl
    {
        protected Mediachase.Commerce.Manager.Core.Controls.CalretecListViewControl MyListView;

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Other postbacks skip the bind here, so the grid is only reloaded when a command or
            // grid event asks for it.
            if (!IsPostBack || String.Compare(this.Request.Form["__EVENTTARGET"], CommandManager.GetCurrent(this.Page).ID, false) == 0)
            LoadDataAndDataBind(MyListView.CurrentListView.SortExpression);
        }

        private void LoadDataAndDataBind(string sortExpression)
        {
            ReturnReasonsDto returnReasonsDto = ReturnReasonsManager.GetReturnReasonsDto(true);
            // When the table is null the data source is left as it was, but DataBind still runs.
            if (returnReasonsDto.ReturnReasonDictionary != null)
            {
                var dv = returnReasonsDto.ReturnReasonDictionary.DefaultView;
                // An empty sort expression keeps the table's own row order.
                dv.Sort = sortExpression;
                MyListView.DataSource = dv;
            }
            MyListView.CurrentListView.PrimaryKeyId = CalretecListView.MakePrimaryKeyIdString("ReturnReasonId");
            MyListView.DataBind();
        }

        /// <summary>
        /// Handles the PagePropertiesChanged event of the CurrentListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void CurrentListView_PagePropertiesChanged(object sender, EventArgs e)
        {
            LoadDataAndDataBind(MyListView.CurrentListView.SortExpression);
        }

        /// <summary>
        /// Handles the Sorting event of the CurrentListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.ListViewSortEventArgs"/> instance containing the event data.</param>
        void CurrentListView_Sorting(object sender, ListViewSortEventArgs e)
        {
            // Loop throught columns and define the current one
            foreach (ViewColumn viewcol in MyListView.CurrentListView.GetAdminView().Columns)
            {
                // Column names are matched case-insensitively, and only sortable columns count. An
                // unmatched expression leaves the grid unbound.
                if (viewcol.AllowSorting && string.Compare(viewcol.GetSortExpression(), e.SortExpression, true) == 0)
                {
                    // Found and bind to collection
                    string sortString = String.Format("{0} {1}", e.SortExpression, e.SortDirection == SortDirection.Descending ? "DESC" : "ASC");
                    // For example, sorting "Name" descending binds with "Name DESC".
                    LoadDataAndDataBind(sortString);
                }
            }
        }

        /// <summary>
        /// Handles the LoadComplete event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void Page_LoadComplete(object sender, EventArgs e)
        {
            // This runs after the postback's event handlers, so changes made by a command show up
            // in the grid. A command postback is therefore bound twice, once in Page_Load and
            // again here.
            if ((IsPostBack && ManagementHelper.GetBindGridFlag(MyListView.CurrentListView.ID)) 
                || String.Compare(this.Request.Form["__EVENTTARGET"], CommandManager.GetCurrent(this.Page).ID, false) == 0)
            {
                LoadDataAndDataBind(MyListView.CurrentListView.SortExpression);
                // The grid lives in an update panel, so a partial postback only refreshes it when
                // told to.
                MyListView.MainUpdatePanel.Update();
            }
        }

        /// <summary>
        /// Raises the <see cref="E:Init"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            // Handlers are attached in OnInit so they are in place before postback events are
            // raised.
            MyListView.CurrentListView.PagePropertiesChanged += new EventHandler(CurrentListView_PagePropertiesChanged);
            MyListView.CurrentListView.Sorting += new EventHandler<ListViewSortEventArgs>(CurrentListView_Sorting);
            this.Page.LoadComplete += new EventHandler(Page_LoadComplete);
            base.OnInit(e);
        }
    }
}
