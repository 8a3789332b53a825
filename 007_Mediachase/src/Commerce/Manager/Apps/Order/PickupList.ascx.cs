/*
 * Builds an in-memory table of shipments from purchase orders that are handed off to the customer
 * (in-store pickup or store delivery) and binds it to the list view. The table is rebuilt from a
 * fresh order search every time BindData runs, once in Page_Load and again in Page_PreRender. The
 * sort expression is kept in ViewState so it survives postbacks, and BindData applies it to the
 * DataView before binding.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Mediachase.Ibn;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Controls;
using Mediachase.Web.Console.Interfaces;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using CallistoCartTypes = Mediachase.Commerce.Orders.Cart.CartTypes;

using Mediachase.Commerce.Orders;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Manager.Core;
using Mediachase.Commerce.Storage;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Orders.Search;
using Mediachase.Commerce.Pricing;
using Mediachase.BusinessFoundation.Data;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Manager.Core.Controls;

namespace Mediachase.Commerce.Manager.Apps.Order
{
    public partial class PickupList : System.Web.UI.UserControl
	{
        protected Mediachase.Commerce.Manager.Core.Controls.CalretecListViewControl MyListView;

        protected string SortExpression
        {
            // Falls back to string.Empty when nothing is stored yet, so BindData leaves the view
            // unsorted on first load.
            get { return ManagementHelper.GetStringValue(ViewState["SortExpression"], string.Empty); }
            // The value must not be null, because ToString is called on it.
            set { ViewState["SortExpression"] = value.ToString(); }
        }

        #region Event Handling and Handling methods

        /// <summary>
        /// Binds early so the list view has rows to work with while postback events are handled.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
		{
           BindData();
        }

        private void BindData()
        {
            DataView dv = GetDataSource().DefaultView;

            if (!string.IsNullOrEmpty(this.SortExpression))
                dv.Sort = this.SortExpression;

            // Each row is identified by the combination of order, shipment and customer, because
            // one order can give several rows, one per qualifying shipment.
            MyListView.CurrentListView.PrimaryKeyId = Mediachase.Web.Console.Controls.CalretecListView.MakePrimaryKeyIdString("OrderGroupId", "ShipmentId", "CustomerId");

            MyListView.DataSource = dv;
            MyListView.DataBind();
        }

        private DataTable GetDataSource()
        {
            DataTable tbl = new DataTable();
            // With the invariant culture, string sorting in the DataView does not depend on the
            // server's culture.
            tbl.Locale = System.Globalization.CultureInfo.InvariantCulture;
            tbl.Columns.Add(new DataColumn("OrderGroupId", typeof(Int32)));
            tbl.Columns.Add(new DataColumn("CustomerId", typeof(String)));
            tbl.Columns.Add(new DataColumn("ShipmentStatus", typeof(String)));
            // The date columns use Local mode, so their values are handled as local times.
            tbl.Columns.Add(new DataColumn("OrderCreated", typeof(DateTime)) { DateTimeMode = DataSetDateTime.Local });
            tbl.Columns.Add(new DataColumn("Modified", typeof(DateTime)) { DateTimeMode = DataSetDateTime.Local });
            tbl.Columns.Add(new DataColumn("ShipmentId", typeof(Int32)));
            tbl.Columns.Add(new DataColumn("CustomerName", typeof(String)));
            tbl.Columns.Add(new DataColumn("ShippingMethodName", typeof(String)));
            tbl.Columns.Add(new DataColumn("ShippingAddress", typeof(String)));
            tbl.Columns.Add(new DataColumn("WarehouseName", typeof(String)));
            tbl.Columns.Add(new DataColumn("OrderTrackingNumber", typeof(String)));
                       
            OrderSearchOptions searchOptions = new OrderSearchOptions { 
				Namespace = typeof(PurchaseOrder).Namespace, 
                Classes = { typeof(PurchaseOrder).Name },
                RecordsToRetrieve = int.MaxValue
            };

            OrderSearchParameters searchParameters = new OrderSearchParameters();
            // This SQL only narrows the search to orders that have at least one shipment with
            // either method name. Shipments are filtered again below, because a matched order can
            // also contain other shipments.
            searchParameters.SqlWhereClause += " OrderGroupId IN (SELECT OrderGroupId FROM dbo.Shipment WHERE ShippingMethodName = 'In Store Pickup' OR ShippingMethodName = 'Store Delivery')";
            int totalCount;
			PurchaseOrder[] results = OrderContext.Current.Search<PurchaseOrder>(searchParameters, searchOptions, out totalCount);
            totalCount = 0;
            foreach (PurchaseOrder po in results)
            {
				foreach (OrderForm form in po.OrderForms)
				{
                    foreach (Shipment shipment in form.Shipments)
                    {
                        // Only shipments for which IsHandoffShippingMethod returns true become
                        // rows. For example, an order with one pickup shipment and one courier
                        // shipment yields one row.
                        if (Commerce.Orders.Managers.ShippingManager.IsHandoffShippingMethod(shipment.ShippingMethodName))
                        {
                            DataRow dr = tbl.NewRow();
                            dr["OrderGroupId"] = po.OrderGroupId;
                            dr["CustomerId"] = po.CustomerId.ToString();
                            dr["ShipmentStatus"] = shipment.Status;
                            dr["OrderCreated"] = form.Created;
                            dr["Modified"] = form.Modified;
                            dr["ShipmentId"] = shipment.ShipmentId;
                            dr["CustomerName"] = po.CustomerName;
                            dr["ShippingMethodName"] = shipment.ShippingMethodName;
                            dr["ShippingAddress"] = shipment.ShippingAddressId;
                            dr["WarehouseName"] = shipment.WarehouseCode;
                            // A missing tracking number is stored as empty text.
                            dr["OrderTrackingNumber"] = po.TrackingNumber ?? "";
                            tbl.Rows.Add(dr);
                        }

                    }
				}
            }
            return tbl;
        }

        /// <summary>
        /// Rebinding here picks up a SortExpression set by the sorting handler, which runs after
        /// Page_Load.
        /// </summary>
        protected void Page_PreRender(object sender, System.EventArgs e)
        {
           BindData();
           // Asks the update panel to re-render, so partial postbacks show the rebound list.
           MyListView.MainUpdatePanel.Update(); 
        }

		/// <summary>
		/// Stores the requested sort only when it matches a sortable column of the admin view. For
		/// example, a descending sort on "Created" is saved as "Created DESC".
		/// </summary>
		private void CurrentListView_Sorting(object sender, ListViewSortEventArgs e)
		{
			foreach (Mediachase.Web.Console.Config.ViewColumn vc in MyListView.CurrentListView.GetAdminView().Columns)
			{
				if (vc.AllowSorting)
				{
					// The match ignores case, and an expression that matches no column leaves the
					// previous sort unchanged.
					if (String.Compare(vc.GetSortExpression(), e.SortExpression, true) == 0)
						this.SortExpression = e.SortExpression + " " + ((e.SortDirection == SortDirection.Descending) ? "DESC" : "ASC");
				}
			}
		}

		#endregion
	}
}
