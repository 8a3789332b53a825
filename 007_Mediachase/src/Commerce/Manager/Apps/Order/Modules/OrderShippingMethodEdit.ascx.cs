/*
 * Changes the shipping method of one shipment in an order, shown in a frame form. The order group
 * is loaded once per request: a payment plan or purchase order by id, or a new order group from
 * the session when the id is not positive. The shipment is looked up by ShipmentId in the first
 * order form only. The dropdown lists the market's shipping methods, narrowed to the shipment's
 * address country and region when it has one. SaveControlValues returns the shipment id and the
 * selected method's id and name.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Mediachase.Commerce;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Apps.Order.Tabs;
using Mediachase.Commerce.Shared;
using Mediachase.Commerce.Storage;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public partial class OrderShippingMethodEdit : System.Web.UI.UserControl, IFrameFormControl
	{
		#region Fields
		/// <summary>
		/// Caches the order group for the rest of the request, so the lookup in CurrentOrderGroup
		/// runs once.
		/// </summary>
		private OrderGroup _orderGroup = null;
		#endregion

		#region Properties
		/// <summary>
		/// Gets the shipment id.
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
		/// Gets the order group id.
		/// </summary>
		/// <value>The order group id.</value>
		public int OrderGroupId
		{
			get
			{
				return ManagementHelper.GetIntFromQueryString("id");
			}
		}

		/// <summary>
		/// Gets the customer id.
		/// </summary>
		/// <value>The customer id.</value>
		public Guid CustomerId
		{
			get
			{
				return ManagementHelper.GetGuidFromQueryString("customerid");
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
					if (OrderGroupId > 0)
					{
						// CommandPlaceName chooses between payment plans and purchase orders,
						// which are both looked up with the same id.
						if (!String.IsNullOrEmpty(Request.QueryString["CommandPlaceName"]) && Request.QueryString["CommandPlaceName"].Equals("PaymentPlan-ObjectView"))
							_orderGroup = OrderHelper.GetPaymentPlanById(OrderGroupId) as OrderGroup;
						else
							_orderGroup = OrderHelper.GetPurchaseOrderById(OrderGroupId);
					}
					else
					{
						// Ids of zero or below denote an order that is still being built and kept
						// in the session.
						_orderGroup = OrderSessionManager.GetNewOrderGroupObject(OrderGroupId, 0);
					}
				}

				return _orderGroup;
			}
		}

		protected Shipment CurrentShipment
		{
			get
			{
				// Null when there is no order group or it has no order forms.
				if (CurrentOrderGroup == null || CurrentOrderGroup.OrderForms.Count == 0)
				{
					return null;
				}

				// Null when no shipment in the first form has the requested id.
				return CurrentOrderGroup.OrderForms[0].Shipments.ToArray().FirstOrDefault(x => x.ShipmentId == ShipmentId);
			}
		}
		protected string CommandName
		{
			get
			{
				return ManagementHelper.GetValueFromQueryString("commandName", string.Empty);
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
			Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "ordercss", "<link type=\"text/css\" rel=\"stylesheet\" href=\"" + CommerceHelper.GetAbsolutePath("~/Apps/Shell/Styles/css/order.css") + "\" />");
			lblErrorInfo.Text = string.Empty;

			if (!IsPostBack)
			{
				BindData();
			}
		}

		private void BindData()
		{
			// With no shipment, the form panel is hidden and only the error label is shown.
			if (CurrentShipment == null)
			{
				lblErrorInfo.Text = "Shipment not found!";
				lblErrorInfo.Visible = true;
				FormPanel.Visible = false;
				return;
			}
			ShippingMethodDto shipMethods = ShippingManager.GetShippingMethodsByMarket(CurrentOrderGroup.MarketId.Value, false);
			var countries = CountryManager.GetCountries(true).Country;


			if (!String.IsNullOrEmpty(CurrentShipment.ShippingAddressId))
			{
				OrderAddress[] addresses = CurrentOrderGroup.OrderAddresses.ToArray();
				var shipingAddress = addresses.FirstOrDefault(x => String.Compare(x.Name, CurrentShipment.ShippingAddressId, StringComparison.OrdinalIgnoreCase) == 0);
				// Drops each method whose shipping country rows include the address's country
				// code. For example, a method listing Canada is removed for an address in Canada.
				// If no address name matches ShippingAddressId, the codes are compared with null.
				var allShipingMethods = shipMethods.ShippingMethod.Where(s => !s.GetShippingCountryRows().Select(sc => countries.Single(c => c.CountryId == sc.CountryId)).Any(restrictedCountry => restrictedCountry.Code == shipingAddress?.CountryCode));

				CountryDto.StateProvinceRow[] rows = CountryManager.GetCountries(true).StateProvince.ToArray();
				var shippingMethodsHelper = new ShippingMethodsHelper();

				// Keeps only the methods with no selected region named like the address's region.
				ddlShippingMethods.DataSource = allShipingMethods.Where(c => shippingMethodsHelper.GetSelectedRegions(rows, c).All(r => r.Name != shipingAddress?.RegionName)); 
			}
			else
			{
				// With no shipping address, every method of the market is offered unfiltered.
				ddlShippingMethods.DataSource = shipMethods.ShippingMethod;
			}
			ddlShippingMethods.DataBind();

			// Preselects the shipment's current method if the list is not empty.
			if (ddlShippingMethods.Items.Count > 0)
				ManagementHelper.SelectListItem(ddlShippingMethods, CurrentShipment.ShippingMethodId);
		}
		#endregion

		#region IFrameFormControl
		/// <summary>
		/// Gets the validation group.
		/// </summary>
		/// <value>The validation group.</value>
		public string ValidationGroup
		{
			// Takes the group from the required-field validator, so the frame validates that a
			// method is chosen.
			get { return this.ShippingMethodRequiredValidator.ValidationGroup; }
		}

		/// <summary>
		/// Loads the control values.
		/// </summary>
		/// <param name="sender">The sender.</param>
		public void LoadControlValues(object sender)
		{
		}

		/// <summary>
		/// Saves the control values.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <returns></returns>
		public IDictionary<string, string> SaveControlValues(object sender)
		{
			var dic = new Dictionary<string, string>();
			dic.Add("ShipmentId", this.ShipmentId.ToString());

			// If nothing is selected, only ShipmentId is returned.
			if (this.ddlShippingMethods.SelectedItem != null)
			{
				dic.Add("ShippingMethodId", this.ddlShippingMethods.SelectedItem.Value);
				dic.Add("ShippingMethodName", this.ddlShippingMethods.SelectedItem.Text);
			}

			return dic;
		}
		#endregion
	}
}
