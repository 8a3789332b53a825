/*
 * Shows the shipping methods for the language in the lang query string in a list view, fetching
 * them fresh from ShippingManager on every bind. A bind happens on first load, on sorting, on
 * paging, and when the command manager posts back. A bind also happens at load complete when the
 * grid's bind flag is set. Every path goes through one loader that applies a sort expression
 * before binding.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Config;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Order.Shipping
{
    public class ShippingMethods : OrderBaseUserControl
    {
        protected CalretecListViewControl MyListView;

        public string LanguageCode
        {
            get
            {
                // A missing lang value becomes an empty string, which is passed straight to
                // ShippingManager.
                return ManagementHelper.GetStringValue(Request.QueryString["lang"], string.Empty);
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks from other controls skip this bind and are handled by the sorting, paging
            // or load-complete handlers.
            if (IsPostBack == false || string.Compare(Request.Form["__EVENTTARGET"], CommandManager.GetCurrent(Page).ID, false) == 0)
            {
                LoadDataAndDataBind(string.Empty);
            }
        }

        protected override void OnInit(EventArgs e)
        {
            // These handlers are attached in OnInit so they are in place before postback events
            // fire.
            MyListView.CurrentListView.Sorting += new EventHandler<ListViewSortEventArgs>(CurrentListView_Sorting);
            MyListView.CurrentListView.PagePropertiesChanged += new EventHandler(CurrentListView_PagePropertiesChanged);
            Page.LoadComplete += new EventHandler(Page_LoadComplete);
            base.OnInit(e);
        }

        void CurrentListView_Sorting(object sender, ListViewSortEventArgs e)
        {
            foreach (ViewColumn column in MyListView.CurrentListView.GetAdminView().Columns)
            {
                // Only a sortable column whose sort expression matches, ignoring case, causes a
                // rebind; a descending sort on X becomes "X DESC".
                if (column.AllowSorting && string.Compare(column.GetSortExpression(), e.SortExpression, true) == 0)
                {
                    string newSortExpression = e.SortExpression + " " + (e.SortDirection == SortDirection.Descending ? "DESC" : "ASC");
                    LoadDataAndDataBind(newSortExpression);
                }
            }
        }

        void Page_LoadComplete(object sender, EventArgs e)
        {
            if ((IsPostBack && ManagementHelper.GetBindGridFlag(MyListView.CurrentListView.ID)) ||
                (string.Compare(Request.Form["__EVENTTARGET"], CommandManager.GetCurrent(Page).ID, false) == 0))
            {
                // This reuses the list view's current sort, so rebinding after a command keeps the
                // user's ordering.
                LoadDataAndDataBind(MyListView.CurrentListView.SortExpression);
                // Refreshes the update panel so the rebound rows reach the client on partial
                // postbacks.
                MyListView.MainUpdatePanel.Update();
            }
        }

        void CurrentListView_PagePropertiesChanged(object sender, EventArgs e)
        {
            LoadDataAndDataBind(MyListView.CurrentListView.SortExpression);
        }

        private void LoadDataAndDataBind(string sortExpression)
        {
            ShippingMethodDto methods = ShippingManager.GetShippingMethods(LanguageCode, true);
            // With no ShippingMethod table the data source is not set, but DataBind still runs.
            if (methods.ShippingMethod != null)
            {
                DataView view = methods.ShippingMethod.DefaultView;
                view.Sort = sortExpression;
                MyListView.DataSource = view;
            }
            // Rows are identified by the pair ShippingMethodId and LanguageId.
            MyListView.CurrentListView.PrimaryKeyId =
                CalretecListView.MakePrimaryKeyIdString(new[] { "ShippingMethodId", "LanguageId" });
            MyListView.DataBind();
        }
    }
}
