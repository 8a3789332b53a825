/*
 * Lists return forms awaiting completion, one row per form, and binds them to the list view.
 * FindReturnPurchaseOrder narrows the order search in SQL. GetDataSource then keeps only the
 * return forms that ReturnFormStatusManager reports as completable, and BindData applies the
 * ViewState sort before binding. Page_Load wires the sorting handler and binds, and Page_PreRender
 * binds again, so a sort chosen during postback events is shown.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Orders.Search;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Controls;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Apps.Order
{
    
    public partial class ReturnList : System.Web.UI.UserControl
	{
        protected Mediachase.Commerce.Manager.Core.Controls.CalretecListViewControl MyListView;

        protected string SortExpression
        {
            // When no sort has been stored, this returns string.Empty and the view is left
            // unsorted.
            get { return ManagementHelper.GetStringValue(ViewState["SortExpression"], string.Empty); }
            set { ViewState["SortExpression"] = value.ToString(); }
        }

        #region Event Handling and Handling methods

        protected void Page_Load(object sender, System.EventArgs e)
		{
            // The handler is attached on every request, because event subscriptions do not persist
            // across postbacks.
            this.MyListView.CurrentListView.Sorting += new EventHandler<ListViewSortEventArgs>(this.CurrentListView_Sorting);            
            BindData();
        }

        private void BindData()
        {
            DataView dv = GetDataSource().DefaultView;

            if (!string.IsNullOrEmpty(this.SortExpression))
                dv.Sort = this.SortExpression;

            // Return forms are keyed by order, form and customer, since one order can hold several
            // return forms.
            MyListView.CurrentListView.PrimaryKeyId = Mediachase.Web.Console.Controls.CalretecListView.MakePrimaryKeyIdString("OrderGroupId", "OrderFormId", "CustomerId");

            MyListView.DataSource = dv;
            MyListView.DataBind();
        }

        private DataTable GetDataSource()
        {
            DataTable tbl = new DataTable();
            // The invariant culture keeps string sorting independent of the server's culture.
            tbl.Locale = System.Globalization.CultureInfo.InvariantCulture;
            tbl.Columns.Add(new DataColumn("OrderGroupId", typeof(Int32)));
            
            tbl.Columns.Add(new DataColumn("RMANumber", typeof(String)));
            tbl.Columns.Add(new DataColumn("OrderFormId", typeof(Int32)));
            tbl.Columns.Add(new DataColumn("ReturnType", typeof(String)));
            tbl.Columns.Add(new DataColumn("CustomerName", typeof(String)));
            tbl.Columns.Add(new DataColumn("CustomerId", typeof(String)));
            tbl.Columns.Add(new DataColumn("Created", typeof(DateTime)) { DateTimeMode = DataSetDateTime.Local });
            tbl.Columns.Add(new DataColumn("TrackingNumber", typeof(String)));

            // Only return forms that IsAwaitingCompletable accepts become rows. An order whose SQL
            // match came from a different form adds none.
            foreach (PurchaseOrder po in FindReturnPurchaseOrder())
            {
                foreach (OrderForm form in po.ReturnOrderForms)
                {
                    if (ReturnFormStatusManager.IsAwaitingCompletable(form))
                    {
                        DataRow dr = tbl.NewRow();
                        dr["OrderGroupId"] = po.OrderGroupId;
                        dr["RMANumber"] = form.RMANumber;
                        dr["OrderFormId"] = form.OrderFormId;
                        // ReturnType and the other values are copied straight from the form and
                        // its order.
                        dr["ReturnType"] = form.ReturnType;
                        dr["CustomerName"] = po.CustomerName;
                        dr["CustomerId"] = po.CustomerId.ToString();
                        dr["Created"] = form.Created;
                        dr["TrackingNumber"] = po.TrackingNumber;
                        tbl.Rows.Add(dr);
                    }
                }
            }
            return tbl;
        }

        private PurchaseOrder[] FindReturnPurchaseOrder()
        {
            // RecordsToRetrieve of int.MaxValue returns all matching orders without paging.
            OrderSearchOptions searchOptions = new OrderSearchOptions { 
                Namespace = typeof(PurchaseOrder).Namespace,
                Classes = { typeof(PurchaseOrder).Name},
                RecordsToRetrieve = int.MaxValue
            };

            OrderSearchParameters searchParameters = new OrderSearchParameters();
            // Orders must be Completed or PartiallyShipped.
            searchParameters.SqlWhereClause = string.Format("( Status = '{0}' OR Status = '{1}')", OrderStatus.Completed, OrderStatus.PartiallyShipped);
            // The order must also have at least one form whose status is AwaitingCompletion. For
            // example, a completed order with one such return form passes this filter.
            searchParameters.SqlWhereClause += string.Format(" AND OrderGroupId IN (SELECT OrderGroupId FROM dbo.OrderForm WHERE Status = '{0}')", ReturnFormStatus.AwaitingCompletion);
            return OrderContext.Current.Search<PurchaseOrder>(searchParameters, searchOptions);
        }

		

        protected void Page_PreRender(object sender, System.EventArgs e)
        {
           // Binding again after events uses the sort just set by CurrentListView_Sorting, which
           // runs after Page_Load.
           BindData();
           // Forces the update panel to refresh during partial postbacks.
           MyListView.MainUpdatePanel.Update(); 
        }

		private void CurrentListView_Sorting(object sender, ListViewSortEventArgs e)
		{
			// Only columns that allow sorting are checked against the requested expression.
			foreach (Mediachase.Web.Console.Config.ViewColumn vc in MyListView.CurrentListView.GetAdminView().Columns)
			{
				if (vc.AllowSorting)
				{
					// The comparison ignores case, so "created" matches "Created". The stored
					// value adds ASC or DESC from the requested direction.
					if (String.Compare(vc.GetSortExpression(), e.SortExpression, true) == 0)
						this.SortExpression = e.SortExpression + " " + ((e.SortDirection == SortDirection.Descending) ? "DESC" : "ASC");
				}
			}
		}

     
		#endregion
	}
}
