    /*
     * Shows the order meta fields of one namespace in a sortable, paged list view. OnInit
     * subscribes to paging, sorting and LoadComplete. Each path ends in LoadDataAndDataBind. That
     * method fetches the fields for the namespace given in the query string, applies a sort
     * expression and rebinds the grid. Page_Load binds on the first request or when the command
     * manager posted back. Page_LoadComplete rebinds after other postbacks when a bind flag is set
     * for this list view.
     */
    using System;
    using Mediachase.BusinessFoundation;
using Mediachase.MetaDataPlus;
    using Mediachase.Web.Console.Common;
    using Mediachase.Web.Console.BaseClasses;
    using Mediachase.Web.Console.Controls;
    using System.Web;
    using System.Data;
using Mediachase.Commerce.Orders;
    using System.Web.UI.WebControls;
using Mediachase.MetaDataPlus.Configurator;
#pragma warning disable 618

namespace Mediachase.Commerce.Manager.Order
{
	public class MetaFieldList : OrderBaseUserControl
	{
		protected Mediachase.Commerce.Manager.Core.Controls.CalretecListViewControl MyListView;

		#region Properties
        /// <summary>
        /// Defaults to an empty string when the query string has no FieldNamespace; that value is
        /// passed unchanged as the only namespace filter.
        /// </summary>
        public string FieldNamespace
        {
            get { return ManagementHelper.GetValueFromQueryString("FieldNamespace", string.Empty); }
        }


		#endregion

		#region Methods
		protected void Page_Load(object sender, System.EventArgs e)
		{
            this.ValidatePermission(permission => permission.Order.MetaFieldView);

			// Besides the first request, a postback whose __EVENTTARGET equals the command
			// manager's ID also forces a fresh bind, so command results show up in the list.
			if (!IsPostBack || Request.Form["__EVENTTARGET"] == CommandManager.GetCurrent(this.Page).ID)
			{
				LoadDataAndDataBind(MyListView.CurrentListView.SortExpression);
			}
		}

        private void LoadDataAndDataBind(string sortExpression)
        {
            // Marks the "Id" column as the row key so the list view can identify selected rows.
            MyListView.CurrentListView.PrimaryKeyId = CalretecListView.MakePrimaryKeyIdString(new string[] { "Id" });

            DataView ds = MetaDataPlusHelper.GetMetaFieldsDataSource(OrderContext.MetaDataContext, new string[] { FieldNamespace })
                .DefaultView;
            // An empty sort string leaves the DataView in its source order.
            ds.Sort = sortExpression;
            MyListView.DataSource = ds;
            MyListView.DataBind();
        }

		protected override void OnInit(EventArgs e)
		{
            // The handlers are attached before base.OnInit so that they are in place for the
            // paging, sorting and LoadComplete events raised later in the request.
            MyListView.CurrentListView.PagePropertiesChanged += new EventHandler(CurrentListView_PagePropertiesChanged);
            MyListView.CurrentListView.Sorting += new EventHandler<ListViewSortEventArgs>(CurrentListView_Sorting);
            this.Page.LoadComplete += new EventHandler(Page_LoadComplete);
            base.OnInit(e);
		}

        private void CurrentListView_PagePropertiesChanged(object sender, EventArgs e)
        {
            LoadDataAndDataBind(MyListView.CurrentListView.SortExpression);
        }

        private void CurrentListView_Sorting(object sender, ListViewSortEventArgs e)
        {
            // The requested sort is used only if a sortable column in the admin view matches it
            // case-insensitively. For example, "Name" with Descending becomes "Name DESC". If no
            // column matches, the grid is not rebound.
            foreach (Mediachase.Web.Console.Config.ViewColumn vc in MyListView.CurrentListView.GetAdminView().Columns)
            {
                if (vc.AllowSorting)
                {
                    if (string.Compare(vc.GetSortExpression(), e.SortExpression, true) == 0)
                    {
                        string sortExpression = e.SortExpression + " " + ((e.SortDirection == SortDirection.Descending) ? "DESC" : "ASC");
                        LoadDataAndDataBind(sortExpression);
                    }
                }
            }            
        }

        private void Page_LoadComplete(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
                // The flag is looked up by the list view's ID; when it is set, the grid is rebound
                // and its update panel refreshed, so the partial postback shows the new rows.
                if (ManagementHelper.GetBindGridFlag(MyListView.CurrentListView.ID))
                {
                    LoadDataAndDataBind(MyListView.CurrentListView.SortExpression);

                    MyListView.MainUpdatePanel.Update();
                }
            }
        }

		#endregion
    }
}
