/*
 * Shows the shipping address, the shipping method and the line items of one shipment in a paged
 * list view. CurrentOrderGroup loads the order once per instance, from the store when OrderGroupId
 * is positive and from the session otherwise. CurrentShipment finds the shipment by id in the
 * order's first form only. OnInit wires the list view's paging event and sets its app and view ids
 * before base.OnInit. The first load and every page change call LoadDataAndDataBind, which
 * refreshes the labels and binds the list.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Mediachase.Commerce.Manager.Apps.Customer.Modules;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Apps.Common.Design;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Shared;
using Mediachase.Web.Console.Common;
using EPiServer.Commerce.Order;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	/// <summary>
	///		Summary description for ShipmentDetails.
	/// </summary>
	public partial class ShipmentDetails : System.Web.UI.UserControl
	{
		protected int ShipmentId
		{
			get { return ManagementHelper.GetIntFromQueryString("ShipmentId"); }
		}

		protected int OrderGroupId
		{
			get { return ManagementHelper.GetIntFromQueryString("OrderGroupId"); }
		}

        /// <summary>
        /// Caches the loaded order. A null result is not cached and is loaded again on the next
        /// access.
        /// </summary>
        IOrderGroup _orderGroup = null;

        protected IOrderGroup CurrentOrderGroup
        {
            get
            {
                if (_orderGroup == null)
                {
                    if (this.OrderGroupId > 0)
                    {
                        // If order id is defined then load purchase order.
                        if (ManagementHelper.GetViewIdFromQueryString().Equals("PaymentPlan-ObjectView"))
                        {
                            _orderGroup = OrderHelper.GetPaymentPlanById(this.OrderGroupId);
                        }
                        else
                        {
                            _orderGroup = OrderHelper.GetPurchaseOrderById(this.OrderGroupId);
                        }
                    }
                    else
                    {
                        // Else load the one that's stored in session.
                        _orderGroup = OrderSessionManager.GetNewOrderGroupObject(OrderGroupId, 0);
                    }
                }

                return this._orderGroup;
            }
        }

        Shipment _shipment;
        protected Shipment CurrentShipment
        {
            get
            {
                if (_shipment == null)
                    _shipment = (Shipment)CurrentOrderGroup.GetFirstForm().Shipments.FirstOrDefault(x => x.ShipmentId == ShipmentId);

                return _shipment;
            }
        }

		#region Page_Load
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Using the "ordercss" key registers the stylesheet link only once per page, even if
			// several controls try.
			Page.ClientScript.RegisterClientScriptBlock(GetType(), "ordercss", String.Format(@"<link type=""text/css"" rel=""stylesheet"" href=""{0}"" />",CommerceHelper.GetAbsolutePath("~/Apps/Shell/Styles/css/order.css")));
			if (!IsPostBack)
			{
				LoadDataAndDataBind();
			}
		}
		#endregion

		#region OnInit
		protected override void OnInit(EventArgs e)
		{
			// Subscribing in OnInit wires the handler before postback events are raised, so page
			// changes reach it.
			MyListView.CurrentListView.PagePropertiesChanged += new EventHandler(CurrentListView_PagePropertiesChanged);

			// Set metaclass
			MyListView.AppId = ManagementHelper.GetAppIdFromQueryString();
			MyListView.ViewId = "Shipment-Details";
            
			base.OnInit(e);
		}
		#endregion

		protected void CurrentListView_PagePropertiesChanged(object sender, EventArgs e)
		{
			LoadDataAndDataBind();
		}

		private void LoadDataAndDataBind()
		{
			BindData();

			// The list binds the shipment's cloned line items, keyed by LineItemId.
			MyListView.DataSource = Shipment.GetClonedLineItemsForShipment(CurrentShipment).Cast<LineItem>();
			MyListView.CurrentListView.PrimaryKeyId = Mediachase.Web.Console.Controls.CalretecListView.MakePrimaryKeyIdString("LineItemId");
			this.MyListView.DataBind();
		}

		#region BindData
		private void BindData()
		{
			// Load Order
			OrderAddress address = ((OrderGroup)CurrentOrderGroup).OrderAddresses.ToArray().FirstOrDefault(x => String.Compare(x.Name, CurrentShipment.ShippingAddressId, StringComparison.OrdinalIgnoreCase) == 0);

			if (address != null)
			{
				this.lblShipAddress.Text = OrderAddressHelper.GetAddressString(address);
			}

			this.lblShipMethod.Text = CurrentShipment.ShippingMethodName;

			// The placeholders are written with HTML entities so that the angle brackets show as
			// text.
			if (String.IsNullOrEmpty(this.lblShipAddress.Text))
				this.lblShipAddress.Text = "&lt;no address&gt;";

			if (String.IsNullOrEmpty(this.lblShipMethod.Text))
				this.lblShipMethod.Text = "&lt;no method name&gt;";
		}
		#endregion
	}
}
