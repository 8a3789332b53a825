/*
 * Shows a paged list of order shipments filtered by status, warehouse and pick list, as the
 * code-behind of a list-view user control. The "status" query value decides the mode. On the
 * Released tab the warehouse drop-down is shown with a "[ Not Set ]" choice and is preselected
 * from the user's profile. Other tabs collapse the docks and offer "[ Any ]" instead. The list
 * view gets its rows from FindShipment, which runs a SQL-filtered shipment search, loads each
 * owning purchase order once and filters again in memory. GetTotalShipmentCount only returns the
 * total stored by the latest FindShipment call on the same instance, and the chosen warehouse
 * travels through HttpContext.Items under "WarehouseCode".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Orders.Search;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Shared;
using EPiServer.ServiceLocation;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Apps.Order
{
    public partial class ShipmentList : System.Web.UI.UserControl
    {
        #region Properties

        /// <summary>
        /// Shipment status from the "status" query value, falling back to the name of
        /// OrderShipmentStatus.Released when that value is absent or empty.
        /// </summary>
        protected string Status
        {
            get
            {
                if (!String.IsNullOrEmpty(Request.QueryString["status"]))
                    return Request.QueryString["status"];
                return OrderShipmentStatus.Released.ToString();
            }
        }

        /// <summary>
        /// List view configuration id from the query string, or "Shipment-List-Released" when none
        /// is given.
        /// </summary>
        protected string ViewId
        {
            get
            {
            
                if (!String.IsNullOrEmpty(ManagementHelper.GetViewIdFromQueryString()))
                {
                    return ManagementHelper.GetViewIdFromQueryString();
                }
                return "Shipment-List-Released";
            }
        }

        /// <summary>
        /// True only on the Released tab, compared case-insensitively, so "released" counts too; it
        /// switches the warehouse choices, the dock sizes and the selection order in DataBind.
        /// </summary>
        protected bool ShowFilter
        {
            get
            {
                return (String.Compare(Status, OrderShipmentStatus.Released.ToString(), StringComparison.OrdinalIgnoreCase) == 0);
            }
        }

        #endregion

        protected override void OnPreRender(EventArgs e)
        {
            // Clears the list view's checked rows on every render, so a selection does not carry
            // over after a command or rebind.
            MyListView.CurrentListView.UncheckCheckedCollection();

            base.OnPreRender(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Off the Released tab no filter is shown, so all four docks are collapsed to zero
            // size.
            if (!ShowFilter)
            {
                DockLeft.DefaultSize = 0;
                DockRight.DefaultSize = 0;
                DockTop.DefaultSize = 0;
                DockBottom.DefaultSize = 0;
            }

            // The row key joins the three fields that ReleaseShipment exposes under these names,
            // so each row is identified by order, shipment and customer.
            MyListView.CurrentListView.PrimaryKeyId = Web.Console.Controls.CalretecListView.MakePrimaryKeyIdString("OrderGroupId", "ShipmentId", "CustomerId");
            MyListView.ViewId = ViewId;

            // The warehouse source is rebuilt and bound on first load, and also when the postback
            // was raised by the page's command manager so the list refreshes after a command;
            // other postbacks keep the bound list.
            if (!IsPostBack || String.Equals(Request.Form["__EVENTTARGET"], CommandManager.GetCurrent(Page).ID, StringComparison.Ordinal))
            {
                InitWarehousesSource();
                DataBind();

                if (!IsPostBack)
                {
                    // The command is registered once, on the first load of the page.
                    CommandManager.GetCurrent(Page).AddCommand("Order", "Shipment-List-Packing", String.Empty, "cmdCompleteAny", new Dictionary<string, string>());
                }
            }
            else
            {
                // On other postbacks the posted selection is republished for this request, so the
                // data source sees the warehouse the user picked.
                System.Web.HttpContext.Current.Items["WarehouseCode"] = Warehouse.SelectedValue;
            }
        }

        public override void DataBind()
        {
            // Warehouse code stored in the current user's profile; it is null when none was
            // assigned.
            var principalWarehouse = SecurityContext.Current.CurrentUserProfile["WarehouseCode"] as string;

            if (ShowFilter) // on released tab set the warehouse selection to the one assigned to logged in user.
            {
                // The list is bound first so its items exist, and SafeSelect then selects a code
                // that may not be among them.
                base.DataBind();
                CHelper.SafeSelect(Warehouse, principalWarehouse);
                System.Web.HttpContext.Current.Items["WarehouseCode"] = Warehouse.SelectedValue;
            }
            else
            {
                // The value is assigned before binding, so the drop-down applies it once its items
                // are created.
                Warehouse.SelectedValue = principalWarehouse;
                base.DataBind();
            }
        }

        private void InitWarehousesSource()
        {
            // Both branches take all warehouses as code-to-name pairs and add one extra entry;
            // Dictionary.Add throws if a warehouse already uses that key.
            if (ShowFilter)
            {
                var warehouses = GetWarehouses();
                // The empty key lets the user pick shipments with no warehouse; on this tab the
                // label and list are also made visible.
                warehouses.Add(String.Empty, "[ Not Set ]");
                Warehouse.DataSource = warehouses;
                Warehouse.DataValueField = "Key";
                Warehouse.DataTextField = "Value";
                WarehouseLabel.Visible = true;
                Warehouse.Visible = true;
            }
            else
            {
                var warehouses = GetWarehouses();
                // "*" is the wildcard that both FindShipment and FindReleasedShipments treat as
                // any warehouse.
                warehouses.Add("*", "[ Any ]");
                Warehouse.DataSource = warehouses;
                Warehouse.DataValueField = "Key";
                Warehouse.DataTextField = "Value";
            }
        }

        private Dictionary<string, string> GetWarehouses()
        {
            var repo = ServiceLocator.Current.GetInstance<IWarehouseRepository>();
            // ToDictionary throws if two warehouses share a code, so codes must be unique.
            return repo.List().ToDictionary(w => w.Code, w => w.Name);
        }

        /// <summary>
        /// Pick lists as id-to-name pairs sorted by name, with ids as strings so they compare with
        /// the string form of Shipment.PickListId in FindShipment; empty when the manager returns
        /// no data.
        /// </summary>
        private Dictionary<string, string> GetPickLists()
        {
            var result = new Dictionary<string, string>();

            PickListDto picklists = PickListManager.GetDto();
            if (picklists != null)
            {
                DataView view = picklists.PickList.DefaultView;
                view.Sort = "Name";
                foreach (DataRowView row in view)
                {
                    result.Add(row["PickListId"].ToString(), (string)row["Name"]);
                }
            }
            return result;
        }

        /// <summary>
        /// Total record count from the latest search, written by FindShipment through the out
        /// parameter of FindReleasedShipments.
        /// </summary>
        private int _totalCount = 0;

        /// <summary>
        /// The arguments are ignored; the result is whatever the last FindShipment call left, and
        /// zero before any call.
        /// </summary>
        public int GetTotalShipmentCount(string selectedWarehouseCode, string selectedPickListId, string shipmentStatus)
        {
            return _totalCount;
        }

        /// <summary>
        /// One row of the list view, flattened from a shipment and its purchase order, with
        /// warehouse and pick list shown by name.
        /// </summary>
        public class ReleaseShipment
        {
            public int OrderGroupId { get; set; }
            public int ShipmentId { get; set; }
            public string ShippingMethodName { get; set; }
            public string OrderTrackingNumber { get; set; }
            public DateTime OrderCreated { get; set; }
            public string CustomerName { get; set; }
            public string CustomerId { get; set; }
            public DateTime Modified { get; set; }
            public string ShippingAddress { get; set; }
            public string WarehouseName { get; set; }
            public string PickListName { get; set; }
        }

        /// <summary>
        /// Returns one page of list rows. Each row of the search has its order loaded and its
        /// shipment located, the warehouse and pick list filters are applied again, and names are
        /// looked up. Rows whose order or shipment can't be found, or that fail the filters, are
        /// dropped, so a page may hold fewer than recordsToRetrieve rows.
        /// </summary>
        public IList<ReleaseShipment> FindShipment(string selectedWarehouseCode, string selectedPickListId, string shipmentStatus, string orderBy, int startingRecord, int recordsToRetrieve)
        {
            List<ReleaseShipment> result = new List<ReleaseShipment>();
            // Orders keyed by OrderGroupId, so several shipments of one order load it only once; a
            // null result is cached too.
            var cachedOrders = new Dictionary<int, PurchaseOrder>();
            var warehouses = GetWarehouses();
            var pickLists = GetPickLists();

            // _totalCount receives the count reported by the search, taken before the in-memory
            // checks below.
            DataTable dtTemp = FindReleasedShipments(selectedWarehouseCode, selectedPickListId, shipmentStatus, orderBy, startingRecord, recordsToRetrieve, out _totalCount);
            foreach (DataRow row in dtTemp.Rows)
            {
                int shipmentId = (int)row["ShipmentId"];
                int orderGroupId = (int)row["OrderGroupId"];
                if (!cachedOrders.ContainsKey(orderGroupId))
                {
                    cachedOrders[orderGroupId] = OrderContext.Current.Get<PurchaseOrder>(orderGroupId);
                }

                PurchaseOrder purchase = cachedOrders[orderGroupId];
                if (purchase != null)
                {
                    Shipment shipment = null;
                    // Every order form is searched, stopping at the first one that holds a
                    // shipment with this id.
                    foreach (OrderForm orderform in purchase.OrderForms)
                    {
                        shipment = orderform.Shipments.FirstOrDefault(s => s.ShipmentId == shipmentId);
                        if (shipment != null)
                        {
                            break;
                        }
                    }

                    if (shipment != null)
                    {
                        string shipmentWarehouse = shipment.WarehouseCode;
                        // Pick list id as an invariant-culture string, for example 7 becomes "7",
                        // or null when the shipment has none.
                        string shipmentPicklist = shipment.PickListId.HasValue ? shipment.PickListId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : null;

                        // "*" matches any warehouse, otherwise the codes must match ignoring case;
                        // an empty selection adds no SQL condition, so this comparison is the only
                        // warehouse filter for it.
                        if (selectedWarehouseCode == "*" || String.Compare(shipmentWarehouse, selectedWarehouseCode, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // A null, empty or "*" pick list selection matches any pick list;
                            // otherwise the ids must be equal as strings.
                            if (String.IsNullOrEmpty(selectedPickListId) || selectedPickListId == "*" || shipmentPicklist == selectedPickListId)
                            {
                                // Empty codes show "[ Not Set ]" and codes missing from the
                                // dictionary show "[ Unknown ]"; pick list names on the next line
                                // follow the same rule.
                                var warehouseName = String.IsNullOrEmpty(shipmentWarehouse) ? "[ Not Set ]" : warehouses.ContainsKey(shipmentWarehouse) ? warehouses[shipmentWarehouse] : "[ Unknown ]";
                                var pickListName = String.IsNullOrEmpty(shipmentPicklist) ? "[ Not Set ]" : pickLists.ContainsKey(shipmentPicklist) ? pickLists[shipmentPicklist] : "[ Unknown ]";

                                // Find shipping address
                                OrderAddress shippingAddress = purchase.OrderAddresses.FirstOrDefault(x => String.Equals(x.Name, shipment.ShippingAddressId, StringComparison.OrdinalIgnoreCase));

                                // The address is the order address whose Name equals the
                                // shipment's ShippingAddressId, ignoring case; "undef" is shown
                                // when none matches.
                                result.Add(new ReleaseShipment() 
                                {
                                    OrderGroupId = orderGroupId,
                                    ShipmentId = shipmentId,
                                    OrderTrackingNumber = purchase.TrackingNumber,
                                    OrderCreated = purchase.Created,
                                    ShippingMethodName = shipment.ShippingMethodName,
                                    CustomerName = purchase.CustomerName,
                                    CustomerId = purchase.CustomerId.ToString(),
                                    Modified = shipment.Modified,
                                    ShippingAddress = shippingAddress != null ? OrderAddressHelper.GetAddressString(shippingAddress) : "undef",
                                    WarehouseName = warehouseName,
                                    PickListName = pickListName
                                });
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the SQL where clause and runs the paged shipment search, returning the total
        /// through total. The warehouse and pick list conditions are added only when their value is
        /// neither blank nor "*".
        /// </summary>
        private DataTable FindReleasedShipments(string warehouseCode, string picklistId, string shipmentStatus, string orderBy, int startingRecord, int recordsToRetrieve, out int total)
        {
            string warehouse = String.Empty;
            if (!String.IsNullOrWhiteSpace(warehouseCode) && !String.Equals(warehouseCode, "*", StringComparison.OrdinalIgnoreCase))
            {
                // The code goes through MakeSafeSearchFilter before it is quoted into the clause.
                warehouse = @" AND WarehouseCode = '" + ManagementHelper.MakeSafeSearchFilter(warehouseCode) + "'";
            }

            if (!String.IsNullOrWhiteSpace(picklistId) && !String.Equals(picklistId, "*", StringComparison.OrdinalIgnoreCase))
            {
                int picklistIndex;
                // A non-numeric id leaves picklistIndex at 0, so "abc" produces " AND PickListId =
                // 0".
                Int32.TryParse(picklistId, out picklistIndex);
                warehouse += String.Format(@" AND PickListId = {0}", picklistIndex);
            }

            StringBuilder sql = new StringBuilder();
            // Example: status "Released", warehouse "W1" and pick list "5" give " Status =
            // 'Released'  AND WarehouseCode = 'W1' AND PickListId = 5 ".
            sql.Append(@" Status = '" + ManagementHelper.MakeSafeSearchFilter(shipmentStatus) + @"' " + warehouse + @" ");

            OrderSearchOptions options = new OrderSearchOptions();
            options.StartingRecord = startingRecord;
            options.RecordsToRetrieve = recordsToRetrieve;

            OrderSearchParameters parameters = new OrderSearchParameters();
            parameters.SqlWhereClause = sql.ToString();
            // Newest shipments come first by default; a caller's sort expression goes through
            // MakeSafeSearchFilter.
            parameters.OrderByClause = String.IsNullOrEmpty(orderBy) ?
                " ShipmentId DESC " :
                ManagementHelper.MakeSafeSearchFilter(orderBy);

            return ShippingManager.GetShipments(parameters, options, out total);
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            // Forces the list view's update panel to refresh on every render, including partial
            // postbacks.
            MyListView.MainUpdatePanel.Update();
        }

        protected void WarehouseChanged(object sender, EventArgs e)
        {
            // The new choice is stored for this request and in the user's profile, so DataBind
            // reselects it on later loads.
            var warehouseCode = Warehouse.SelectedValue;
            HttpContext.Current.Items["WarehouseCode"] = warehouseCode;
            SecurityContext.Current.CurrentUserProfile["WarehouseCode"] = warehouseCode;

            InitWarehousesSource();
            DataBind();
        }
    }
}
