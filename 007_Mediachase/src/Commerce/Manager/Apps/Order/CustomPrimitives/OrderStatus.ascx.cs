/*
 * Shows the summary of a purchase order or payment plan in the order view: number, creation time,
 * subtotal, discounts, shipping, handling, taxes, totals, balance due, currency and market. The
 * form framework passes the order to LoadControlValues, which keeps it in _order and fills the
 * labels from its first order form. OnPreRender separately registers the quick-edit command for
 * the edit button. SaveControlValues does nothing, so the control never writes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.MetaForm;
using Mediachase.Commerce.Customers;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Orders.Search;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Common;
using Mediachase.Commerce.Security;
using EPiServer.Commerce.Order;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Apps.Order.CustomPrimitives
{
	/// <summary>
	///		Summary description for OrderStatus.
	/// </summary>
	public class OrderStatus : System.Web.UI.UserControl, IFormDocumentControl
	{
		/// <summary>
		/// Holds the order from the last non-null LoadControlValues call; a null sender keeps the
		/// earlier value.
		/// </summary>
		private OrderGroup _order;

		protected System.Web.UI.WebControls.Button btnEditInfo;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label lblNo;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label lblCreated;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label lblSubtotal;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.Label lblLineItemDiscounts;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label lblOrderLevelDiscounts;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label lblDiscounts;
		protected System.Web.UI.WebControls.Label lblTotalExcludingShippingAndTax;
		protected System.Web.UI.WebControls.Label lblTotal;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label lblShipping;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label lblShippingDiscounts;
		protected System.Web.UI.WebControls.Label Label14;
		protected System.Web.UI.WebControls.Label lblHandling;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label lblTaxes;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label lblOrderTotal;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label lblBalanceDue;
		protected System.Web.UI.WebControls.Label lblCurrency;
		protected System.Web.UI.WebControls.Label lblCurrencyValue;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label lblMarketId;

		/// <summary>
		/// A value stored in HttpContext.Items under OrderGroupId wins over the id query string
		/// value; the unboxing cast needs that stored object to be a boxed int.
		/// </summary>
		protected int OrderGroupId
		{
			get
			{
				object objTmp = System.Web.HttpContext.Current.Items["OrderGroupId"];
			
				if (objTmp == null)
				{
					objTmp = ManagementHelper.GetIntFromQueryString("id");
				}

				return (int)objTmp;
			}
		}

		protected override void OnPreRender(EventArgs e)
		{
			string classView = ManagementHelper.GetValueFromQueryString("_v", "PurchaseOrder-ObjectView");
			

			CommandManager cm = CommandManager.GetCurrent(this.Page);

			// Any view other than PaymentPlan-ObjectView is treated as a purchase order, both for
			// the command name and for the view passed to AddCommand.
			CommandParameters cmdParams = new CommandParameters(classView.Equals("PaymentPlan-ObjectView") ? "btn_QuickEditOrderPP" : "btn_QuickEditOrder");
			cmdParams.CommandArguments = new Dictionary<string, string>();
			cmdParams.CommandArguments.Add("permissions", "order:mng:edit");
			bool isEnable;
			// AddCommand returns the client script for the command and reports through isEnable
			// whether it may run, given the order:mng:edit permission argument.
			string cmd = cm.AddCommand("OrderShipment", classView.Equals("PaymentPlan-ObjectView") ? "PaymentPlan-ObjectView" : "PurchaseOrder-ObjectView", "ButtonsHolder", cmdParams, out isEnable);
			// The trailing return false stops the button from posting the page back after the
			// script runs.
			this.btnEditInfo.Attributes.Add("onclick", "{" + cmd + ";return false;}");

			this.btnEditInfo.Enabled = isEnable;

			base.OnPreRender(e);
		}

		#region IFormDocumentControl members

		#region LoadControlValues
		/// <summary>
		/// Loads the control values.
		/// </summary>
		/// <param name="Sender">The sender.</param>
		public void LoadControlValues(Object Sender)
		{		
			if(Sender!=null)
				_order = (OrderGroup)Sender;

			if(_order!=null)
			{
				PurchaseOrder purchaseOrder = _order as PurchaseOrder;
				// Purchase orders show their tracking number and payment plans their order group
				// id; any other order type leaves lblNo as it was.
				if (purchaseOrder != null)
				{
					this.lblNo.Text = purchaseOrder.TrackingNumber;
				}
				else if ((_order as IPaymentPlan) != null)
				{
					this.lblNo.Text = _order.OrderGroupId.ToString();
				}
				Currency currency = new Currency(_order.BillingCurrency);
				// Every figure here comes from OrderForms[0], so the order needs at least one form
				// and further forms are not counted.
				Money totalLineItemDiscounts = new Money(_order.OrderForms[0].LineItems.ToArray().Sum<LineItem>(x => x.LineItemDiscountAmount), currency);
				Money totalShippingDiscounts = new Money(_order.OrderForms[0].Shipments.ToArray().Sum(x => x.ShippingDiscountAmount), currency);
				Money totalOrderLevelDiscounts = new Money(_order.OrderForms[0].LineItems.ToArray().Sum<LineItem>(x => x.OrderLevelDiscountAmount), currency);
				Money totalDiscounts = new Money(_order.OrderForms[0].DiscountAmount, currency);

				this.lblLineItemDiscounts.Text = totalLineItemDiscounts.ToString();
				this.lblShippingDiscounts.Text = totalShippingDiscounts.ToString();
				this.lblOrderLevelDiscounts.Text = totalOrderLevelDiscounts.ToString();
				this.lblDiscounts.Text = totalDiscounts.ToString();

				lblCreated.Text = _order.Created.ToLocalTime().ToString();
				this.lblOrderTotal.Text = new Money(_order.Total, currency).ToString();
				// Balance due takes both authorized and captured payments off the total. For
				// example, a total of 100 with 30 authorized and 50 captured gives 20.
				this.lblBalanceDue.Text = new Money(_order.Total - _order.OrderForms[0].AuthorizedPaymentTotal - _order.OrderForms[0].CapturedPaymentTotal, currency).ToString();
				this.lblCurrencyValue.Text = _order.BillingCurrency;
				this.lblMarketId.Text = ((IOrderGroup)_order).MarketName;				
				// The subtotal is rebuilt from the line items as placed price times quantity, e.g.
				// 2 x 15 plus 1 x 10 gives 40.
				this.lblSubtotal.Text = new Money(_order.OrderForms[0].LineItems.ToArray().Sum<LineItem>(x => x.PlacedPrice * x.Quantity), currency).ToString();

				this.lblTaxes.Text = new Money(_order.TaxTotal, currency).ToString();
				// Shipping adds the summed shipment discounts back onto ShippingTotal. For
				// example, 8 plus 2 of discounts shows 10, while the discounts appear on their own
				// label.
				this.lblShipping.Text = (new Money(_order.ShippingTotal, currency) + totalShippingDiscounts).ToString();
				this.lblHandling.Text = new Money(_order.HandlingTotal, currency).ToString();
				// This total is SubTotal minus the order-level line item discounts only.
				this.lblTotal.Text = (new Money(_order.SubTotal, currency) - totalOrderLevelDiscounts).ToString();
				var orderGroup = ((IOrderGroup)_order);
				// The caption depends on whether prices include tax; both texts come from the
				// OrderStrings global resources.
				this.lblTotalExcludingShippingAndTax.Text = orderGroup.PricesIncludeTax
					? this.GetGlobalResourceObject("OrderStrings", "Total_Excluding_Shipping_Includes_Tax").ToString()
					: this.GetGlobalResourceObject("OrderStrings", "Total_Excluding_Shipping_And_Tax").ToString();	
			}
		}
		#endregion

		public void SaveControlValues(Object Sender)
		{ }
		#endregion

		/// <summary>
		/// Returns true unless the order is in edit mode for a different contact; an id of 0 skips
		/// the lookup and counts as editable.
		/// </summary>
		private bool IsEditMode()
		{
			bool result = true;

			////get current user id
			Guid currentUserId = PrincipalInfo.CurrentPrincipal.GetContactId();

			//Get a reference to the PO
			Guid? userId;

			if (OrderGroupId != 0
				&& OrderHelper.IsPurchaseOrderInEditMode(OrderGroupId, out userId))
			{
				result = (userId == currentUserId);
			}

			return result;
		}
	}
}
