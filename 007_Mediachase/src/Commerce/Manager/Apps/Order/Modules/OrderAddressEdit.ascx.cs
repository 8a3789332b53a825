using System;
using System.Linq;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	/// <summary>
	/// The address dialog's form: the order's addresses, the one the shipment of "ShipmentId" (or, without one, the
	/// order's billing) names selected; its OK gives the name picked to the command the dialog runs.
	/// </summary>
	public class OrderAddressEdit : System.Web.UI.UserControl, IFrameFormControl
	{
		#region Fields
		private OrderGroup _orderGroup = null;
		protected DropDownList ddlAddresses;
		protected RequiredFieldValidator AddressRequiredValidator;
		#endregion

		#region Properties
		/// <summary>
		/// Gets the shipment id (0 for the billing address).
		/// </summary>
		/// <value>The shipment id.</value>
		protected int ShipmentId
		{
			get
			{
				return ManagementHelper.GetIntFromQueryString("ShipmentId");
			}
		}

		/// <summary>
		/// Gets the current order group: the payment plan when the dialog runs the plan view's command.
		/// </summary>
		/// <value>The current order group.</value>
		protected OrderGroup CurrentOrderGroup
		{
			get
			{
				if (_orderGroup == null)
				{
					int orderGroupId = ManagementHelper.GetIntFromQueryString("id");
					if (String.Equals(Request.QueryString["CommandPlaceName"], "PaymentPlan-ObjectView"))
						_orderGroup = OrderHelper.GetPaymentPlanById(orderGroupId) as OrderGroup;
					else
						_orderGroup = OrderHelper.GetPurchaseOrderById(orderGroupId);
				}

				return _orderGroup;
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				BindData();
			}
		}

		private void BindData()
		{
			OrderForm form = CurrentOrderGroup.OrderForms[0];
			Shipment shipment = form.Shipments.ToArray().FirstOrDefault(x => x.ShipmentId == ShipmentId);
			ddlAddresses.DataSource = CurrentOrderGroup.OrderAddresses.ToArray();
			ddlAddresses.DataBind();
			ManagementHelper.SelectListItem(ddlAddresses, shipment != null ? shipment.ShippingAddressId : form.BillingAddressId);
		}
		#endregion

		#region IFrameFormControl
		/// <summary>
		/// Gets the validation group.
		/// </summary>
		/// <value>The validation group.</value>
		public string ValidationGroup
		{
			get { return this.AddressRequiredValidator.ValidationGroup; }
		}

		/// <summary>
		/// Loads the control values.
		/// </summary>
		/// <param name="sender">The sender.</param>
		public void LoadControlValues(object sender)
		{
		}

		/// <summary>
		/// Saves the control values: the shipment's id, whether a shipment's address was picked (the billing address block
		/// takes the name only when not) and, when an address is selected, its name.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <returns></returns>
		public IDictionary<string, string> SaveControlValues(object sender)
		{
			var dic = new Dictionary<string, string>();
			dic.Add("ShipmentId", this.ShipmentId.ToString());
			dic.Add("IsShippingAddress", (this.ShipmentId != 0).ToString());
			if (this.ddlAddresses.SelectedItem != null)
				dic.Add("AddressName", this.ddlAddresses.SelectedItem.Value);

			return dic;
		}
		#endregion
	}
}
