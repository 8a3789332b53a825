namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using Mediachase.Commerce.Extensions;
	using Mediachase.Commerce.Manager.Apps_Code.Order;
	using Mediachase.Commerce.Orders;
	using Mediachase.MetaDataPlus;
	using Mediachase.Web.Console.Common;
	using Mediachase.Web.Console.Interfaces;
	using EPiServer.Commerce.Order;

	/// <summary>
	/// Summary description for PickupShipmentComplete.
	/// </summary>
	public class PickupShipmentComplete : System.Web.UI.UserControl, IFrameFormControl
	{
		#region Fields

		private OrderGroup _orderGroup;

		protected System.Web.UI.WebControls.Label InfoLabel;
		protected System.Web.UI.HtmlControls.HtmlTable InfoTable;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label ShipmentIdLabel;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label CustomerLabel;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Literal AddressLabel;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label MethodLabel;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox TrackingNumber;
		protected System.Web.UI.WebControls.RequiredFieldValidator TrackingNumberValidator;
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the shipment id.
		/// </summary>
		/// <value>The shipment id.</value>
		protected int ShipmentId
		{
			get
			{
				// Both ids are required in the query string; int.Parse throws when they are
				// missing or not numeric.
				return int.Parse(Request.QueryString["ShipmentId"]);
			}
		}

		/// <summary>
		/// Gets the order group id.
		/// </summary>
		/// <value>The order group id.</value>
		protected int OrderGroupId
		{
			get
			{
				return int.Parse(Request.QueryString["OrderGroupId"]);
			}
		}

		/// <summary>
		/// Gets the current order group.
		/// </summary>
		/// <value>The current order group.</value>
		protected OrderGroup CurrentOrderGroup
		{
			get
			{
				if (_orderGroup == null)
				{
					// Same source selection as the payment control: a positive id loads a payment
					// plan or purchase order, anything else uses the session's new order group.
					if (OrderGroupId > 0)
					{
						if (ManagementHelper.GetViewIdFromQueryString().Equals("PaymentPlan-ObjectView"))
						{
							_orderGroup = OrderHelper.GetPaymentPlanById(OrderGroupId) as OrderGroup;
						}
						else
						{
							_orderGroup = OrderHelper.GetPurchaseOrderById(OrderGroupId);
						}
					}
					else
					{
						_orderGroup = OrderSessionManager.GetNewOrderGroupObject(OrderGroupId, 0);
					}
				}

				return _orderGroup;
			}
		}

		/// <summary>
		/// Gets the name of the command.
		/// </summary>
		/// <value>The name of the command.</value>
		protected string CommandName
		{
			get
			{
				string cName = String.Empty;

				if (Request.QueryString["commandName"] != null)
					cName = Request.QueryString["commandName"];

				return cName;
			}
		}
		#endregion

		#region Methods

		#region Protected

		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, EventArgs e)
		{
			// The not-found text is set on every load and only shown when BindData finds nothing,
			// so the label stays hidden after a successful bind.
			InfoLabel.Text = "Shipment is not found";

			if (!IsPostBack)
			{
				BindData();
			}
		}
		#endregion

		#region Private

		/// <summary>
		/// Binds the data.
		/// </summary>
		private void BindData()
		{
			ShipmentIdLabel.Text = ShipmentId.ToString();

			bool bFound = false;
			if (CurrentOrderGroup != null)
			{
				CustomerLabel.Text = CurrentOrderGroup.GetHtmlEncodedCustomerName();

				string addressId = string.Empty;
				// The cast throws for any order group that is not a PurchaseOrder, including a
				// payment plan.
				PurchaseOrder po = (PurchaseOrder)CurrentOrderGroup;
				foreach (OrderForm form in CurrentOrderGroup.OrderForms)
				{
					foreach (Shipment shipment in form.Shipments)
					{
						if (shipment.ShipmentId == ShipmentId)
						{
							// A shipment with a matching id is used only if it can still be
							// released, packed or completed; otherwise the address stays empty and
							// the not-found message appears. The break only leaves the inner loop.
							if (po.CanReleaseShipment(shipment) || shipment.CanBePacked() || po.CanCompleteShipment(shipment))
							{
								addressId = shipment.ShippingAddressId;
								MethodLabel.Text = shipment.ShippingMethodName;
								break;
							}
						}
					}

				}
				// Addresses are matched by name, ignoring case, against the shipment's
				// ShippingAddressId.
				OrderAddress orderAddress = CurrentOrderGroup.OrderAddresses.ToArray().FirstOrDefault(x => string.Compare(x.Name, addressId, StringComparison.OrdinalIgnoreCase) == 0);

				if (orderAddress != null)
				{
					StringBuilder sb = OrderHelper.BuildAddressString(orderAddress);

					AddressLabel.Text = sb.ToString();
					bFound = true;
				}
			}

			InfoTable.Visible = bFound;
			InfoLabel.Visible = !bFound;
		}
		#endregion
		#endregion

		#region IFrameFormControl Members

		/// <summary>
		/// Gets the validation group.
		/// </summary>
		/// <value>The validation group.</value>
		public string ValidationGroup
		{
			get
			{
				return TrackingNumberValidator.ValidationGroup;
			}
		}

		/// <summary>
		/// Loads control values when page is loaded.
		/// </summary>
		/// <param name="sender">The <see cref="Mediachase.Web.Console.Interfaces.IFrameForm"/> instance containing the event data.</param>
		public void LoadControlValues(object sender)
		{
		}

		/// <summary>
		/// Saves the control values when form is submited.
		/// </summary>
		/// <param name="sender">The <see cref="Mediachase.Web.Console.Interfaces.IFrameForm"/> instance containing the event data.</param>
		/// <returns>Form values</returns>
		public System.Collections.Generic.IDictionary<string, string> SaveControlValues(object sender)
		{
			// Only the ids are returned; the tracking number entered in the form is not part of
			// the saved values.
			System.Collections.Generic.Dictionary<string, string> retVal = new System.Collections.Generic.Dictionary<string, string>
				{
				            {"OrderGroupId", OrderGroupId.ToString() },
				            {"ShipmentId", ShipmentId.ToString() }
				};

			return retVal;
		}
		#endregion
	}
}
