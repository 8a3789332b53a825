/*
 * Shows one packing shipment of an order so that a tracking number can be entered, and returns the
 * entered values through the IFrameFormControl members. The order is loaded once per control
 * instance by CurrentOrderGroup, from the store when OrderGroupId is positive and from the session
 * otherwise. BindData runs on the first request. It finds the shipment by id and status, then
 * finds the order address whose name matches the shipment's address id, and shows the details
 * table only when that address is found. SaveControlValues hands the ids and the trimmed tracking
 * number back to the host.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Interfaces;
using EPiServer.Commerce.Order;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	/// <summary>
	///		Summary description for ShipmentComplete.
	/// </summary>
	public partial class ShipmentComplete : System.Web.UI.UserControl
        , IFrameFormControl
    {

		protected int ShipmentId
		{
			get 
			{
                // int.Parse throws when ShipmentId is missing or is not an integer.
                return int.Parse(Request.QueryString["ShipmentId"]);
			}
		}

		protected int OrderGroupId
		{
			get 
			{
                return int.Parse(Request.QueryString["OrderGroupId"]);
			}
		}

        /// <summary>
        /// Holds the loaded order for the rest of the request. A null result is not cached, so the
        /// load is tried again on the next access.
        /// </summary>
        IOrderGroup _orderGroup = null;

        protected IOrderGroup CurrentOrderGroup
        {
            get
            {
                if (_orderGroup == null)
                {
                    if (OrderGroupId > 0)
                    {
                        // If order id is defined then load purchase order.
                        if (ManagementHelper.GetViewIdFromQueryString().Equals("PaymentPlan-ObjectView"))
                        {
                            _orderGroup = OrderHelper.GetPaymentPlanById(OrderGroupId);
                        }
                        else
                        {
                            _orderGroup = OrderHelper.GetPurchaseOrderById(OrderGroupId);
                        }
                    }
                    else
                    {
                        // Else load the one that's stored in session.
                        _orderGroup = OrderSessionManager.GetNewOrderGroupObject(OrderGroupId, 0);
                    }
                }

                return _orderGroup;
            }
        }
		#region Page_Load
		/// <summary>
		/// Handles the OnLoad event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// The tracking number box gets focus on every request.
			TrackingNumber.Focus();


			// Reset error label
			this.InfoLabel.Text = "Shipment is not found";

			if (!IsPostBack)
			{
				BindData();
			}
		}
		#endregion
		#region BindData
		/// <summary>
		/// Loads the shipment of the order and fills corresponding controls
		/// </summary>
		private void BindData()
		{
            this.ShipmentIdLabel.Text = this.ShipmentId.ToString();
            
            bool enableControls = false;
			// Load Order
			if (CurrentOrderGroup != null)
			{
                CustomerLabel.Text = ((OrderGroup)CurrentOrderGroup).GetHtmlEncodedCustomerName();

				string addressId = string.Empty;
                foreach (var shipment in CurrentOrderGroup.Forms.SelectMany(f => f.Shipments))
                {
                    // Only a shipment with this id that is still in Packing status is used. Any
                    // other shipment leaves the method label empty and the address id unset.
                    if (shipment.ShipmentId != ShipmentId || shipment.OrderShipmentStatus != OrderShipmentStatus.Packing)
                        continue;

                    addressId = shipment.ShippingAddress.Id;
                    MethodLabel.Text = shipment.ShippingMethodName;
                    break;
                }

				// The shipment's address id is matched against address names without regard to
				// case.
				OrderAddress address = ((OrderGroup)CurrentOrderGroup).OrderAddresses.ToArray().FirstOrDefault(x => String.Compare(x.Name, addressId, StringComparison.OrdinalIgnoreCase) == 0);

				if (address != null)
				{
					StringBuilder addressStr = OrderHelper.BuildAddressString(address);
					AddressLabel.Text = addressStr.ToString();
					// Finding the address is the only condition that shows the details table and
					// hides the "not found" label.
					enableControls = true;
				}
			}

            this.InfoTable.Visible = enableControls;
            this.InfoLabel.Visible = !enableControls;
		}
		#endregion


        #region IFrameFormControl Members

        public string ValidationGroup
        {
            // The host validates the form with the tracking number validator's group.
            get { return this.TrackingNumberValidator.ValidationGroup; }
        }

        public void LoadControlValues(object sender)
        {
        }

        /// <summary>
        /// OrderGroupId and ShipmentId are parsed again here, so both must still be valid integers
        /// when the form is submitted.
        /// </summary>
        public System.Collections.Generic.IDictionary<string, string> SaveControlValues(object sender)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters["OrderGroupId"] = this.OrderGroupId.ToString();
            parameters["ShipmentId"] = this.ShipmentId.ToString();
            parameters["TrackingNumber"] = TrackingNumber.Text.Trim();
            return parameters;
        }

        #endregion
    }
}
