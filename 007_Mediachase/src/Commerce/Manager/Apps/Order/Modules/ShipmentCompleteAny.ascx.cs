/*
 * Completes several packing shipments at once. ShipmentId and OrderGroupId in the query string are
 * colon-separated lists, for example "12:15". On the first request BindShipments lists every
 * Packing shipment whose id is in the shipment list, across all listed orders, in one ListView. On
 * save, each shipment id takes the tracking number typed in its row. It is then set and completed
 * through IShipmentProcessor, a system note is added and the order is saved. Any exception is
 * shown in ValidationText; on success the frame closes and sends "cmd_NeedRebind".
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using EPiServer.Commerce.Order;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	// The back office's own Mediachase.Commerce.Manager.Orders namespace would hide the order classes
	using Orders = Mediachase.Commerce.Orders;
	/// <summary>
	///		Summary description for ShipmentCompleteAny.
	/// </summary>
	public partial class ShipmentCompleteAny : System.Web.UI.UserControl
	{
        /// <summary>
        /// The shipment processor is resolved from the service locator only when the first shipment
        /// is completed.
        /// </summary>
        private Lazy<EPiServer.Commerce.Order.IShipmentProcessor> _shipmentProcessor = new Lazy<EPiServer.Commerce.Order.IShipmentProcessor>(() => ServiceLocator.Current.GetInstance<EPiServer.Commerce.Order.IShipmentProcessor>());
        
		protected string ShipmentId
		{
			get 
			{
                return Request.QueryString["ShipmentId"];
			}
		}

		protected string OrderGroupId
		{
			get 
			{
				return Request.QueryString["OrderGroupId"];
			}
		}

        public string CustomerId
        {
            get
            {
                return Request.QueryString["CustomerId"];
            }
        }
		#region Page_Load
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				BindShipments();
			}
			// The submit statement is registered on every request, postbacks included, so it is
			// part of every rendered page.
			FixPopupFormSubmit();
		}

		private void FixPopupFormSubmit()
		{
			// If the AJAX PageRequestManager exists and has no postback settings, default settings
			// are created for it before the form submits.
			string strScript =
				@"if (Sys&&Sys.WebForms&&Sys.WebForms.PageRequestManager&&Sys.WebForms.PageRequestManager.getInstance) {
                var prm=Sys.WebForms.PageRequestManager.getInstance();
                if (prm&&!prm._postBackSettings) prm._postBackSettings=prm._createPostBackSettings(false, null, null);
                }";
			ScriptManager.RegisterOnSubmitStatement(this.Page, this.Page.GetType(), "FixPopupFormSubmit", strScript);
		}
		#endregion

		private void BindShipments()
		{
			// "12:15" splits into "12" and "15". A missing ShipmentId makes Split throw.
			string[] shipmentIds = ShipmentId.Split(':');

			DataTable table = new DataTable();
			table.Locale = System.Globalization.CultureInfo.InvariantCulture;
			table.Columns.Add(new DataColumn("ShipmentId", typeof(Int32)));
			table.Columns.Add(new DataColumn("CustomerName", typeof(String)));
			table.Columns.Add(new DataColumn("ShippingAddress", typeof(String)));
			table.Columns.Add(new DataColumn("ShippingMethodName", typeof(String)));

            foreach (string id in shipmentIds)
            {
                GetDataSource(id, table);
                // Rows build up in the same table, so the binding done after the last id shows the
                // rows for every id.
                this.Shipments.DataSource = table.DefaultView;
                this.Shipments.DataBind();
            }
		}

		private void GetDataSource(string shipmentId, DataTable table)
		{
			// Distinct keeps an order listed twice from being scanned twice. Convert.ToInt32
			// throws on an id that is not a number.
			foreach (string id in OrderGroupId.Split(':').Distinct().ToArray())
			{
				PurchaseOrder order = Mediachase.Commerce.Orders.OrderContext.Current.Get<PurchaseOrder>(Convert.ToInt32(id));
                if (order != null)
                {
                    foreach (OrderForm f in order.OrderForms)
                    {
                        foreach (Mediachase.Commerce.Orders.Shipment shipment in f.Shipments)
                        {
                            var shipId = shipment.ShipmentId;
                            // Ids are compared as strings, and only shipments that
                            // OrderStatusManager reports as Packing are added.
                            if (shipId.ToString() == shipmentId &&
                                OrderStatusManager.GetOrderShipmentStatus(shipment) == OrderShipmentStatus.Packing)
                            {
                                DataRow row = table.NewRow();
                                var address = order.OrderAddresses.ToArray().FirstOrDefault(x => String.Compare(x.Name, shipment.ShippingAddressId, StringComparison.OrdinalIgnoreCase) == 0);

                                row["ShipmentId"] = shipment.ShipmentId;
                                row["CustomerName"] = order.CustomerName;
                                // "undef" is shown when no order address name matches the
                                // shipment's address id, ignoring case.
                                row["ShippingAddress"] = address != null
                                                             ? OrderAddressHelper.GetAddressString(address)
                                                             : "undef";
                                row["ShippingMethodName"] = shipment.ShippingMethodName;

                                table.Rows.Add(row);
                            }
                        }
                    }
                }
			}
		}

		/// <summary>
		/// Errors prefer the inner exception's message. The frame stays open so the message can be
		/// read.
		/// </summary>
		public void btnSave_ServerClick(object sender, EventArgs e)
		{
			try
			{
				foreach (string id in ShipmentId.Split(':'))
				{
					SaveShipments(id);
				}

				CommandHandler.RegisterCloseOpenedFrameScript(this.Page, "cmd_NeedRebind", true);
			}
			catch (Exception ex)
			{
				ValidationText.Text = ex.InnerException?.Message ?? ex.Message;
				ValidationText.ForeColor = System.Drawing.Color.Red;
				ValidationText.Visible = true;
			}
		}

		public void btnCancel_ServerClick(object sender, EventArgs e)
		{
			// Close popup window
			CommandHandler.RegisterCloseOpenedFrameScript(this.Page, "cmd_NeedRebind", true);
		}
        
		/// <summary>
		/// Finds the tracking number typed for this shipment id and applies it to every shipment
		/// with that id in the listed orders.
		/// </summary>
		protected void SaveShipments(string shipmentId)
        {
            var trackingNumber = string.Empty;
            var orderIds = OrderGroupId.Split(':').Distinct().ToArray();

            foreach (ListViewDataItem item in Shipments.Items)
            {
                var lblShipmentNo = item.FindControl("ShipmentNoLabel") as System.Web.UI.WebControls.Label;
                var txtShipmentNo = item.FindControl("TrackingNumber") as System.Web.UI.WebControls.TextBox;
                // The row is found by the text of its shipment number label. If several rows
                // match, the last one wins.
                if (lblShipmentNo != null && lblShipmentNo.Text == shipmentId && txtShipmentNo != null)
                {
                    trackingNumber = txtShipmentNo.Text;
                }
            }

            // A shipment with no tracking number is left uncompleted and raises no error.
            if (string.IsNullOrEmpty(trackingNumber))
                return;

            foreach (var id in orderIds)
            {
                var po = OrderHelper.GetPurchaseOrderById(Convert.ToInt32(id));
                if (po == null)
                    continue;
                foreach (OrderForm f in po.OrderForms)
                {
                    foreach (Orders.Shipment shipment in f.Shipments)
                    {
                        int shpmtId = shipment.ShipmentId;
                        if (shpmtId.ToString() == shipmentId)
                        {
                            shipment.ShipmentTrackingNumber = trackingNumber;
                            // The tracking number is set before CompleteShipment is called.
                            _shipmentProcessor.Value.CompleteShipment(po, shipment);
                            string statusNote = "OrderNote_ChangeShipmentStatusPattern";
                            // The note is filled with the shipment id and the status the shipment
                            // has after completion.
                            AddNoteToPurchaseOrder(statusNote, po, shipment.ShipmentId.ToString(),shipment.Status);
                            po.AcceptChanges();
                        }
                    }
                }
            }
        }

		/// <summary>
		/// The note text is the OrderStrings global resource named by noteDetaisPatternName,
		/// formatted with the parameters. A missing resource gives a null format, and string.Format
		/// then throws.
		/// </summary>
		protected void AddNoteToPurchaseOrder(string noteDetaisPatternName, Orders.PurchaseOrder purchaseOrder, params string[] parmeters)
		{
			string format = HttpContext.GetGlobalResourceObject("OrderStrings", noteDetaisPatternName) as string; // get noteDetails = OrderStrings.resx[noteDetatisPatternName]

			string noteDetails = string.Format(format, parmeters);
			// The note is of type System and is recorded under the current user's contact id.
			OrderNotesManager.AddNoteToPurchaseOrder(purchaseOrder, noteDetails, OrderNoteTypes.System, PrincipalInfo.CurrentPrincipal.GetContactId());
		}
	}
}
