/*
 * Fills a customer summary block for a purchase order: the customer ID, the HTML-encoded customer
 * name and, when a contact exists for that ID, the contact's HTML-encoded e-mail. DataBind takes
 * the order from the bound DataItem first and falls back to a purchase order kept in session
 * state. With neither, the labels keep whatever the markup gave them.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Manager.Apps.Common.Design;
using Mediachase.Commerce.Manager.Apps.Core.Code;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public class CustomerInfo : MCDataBoundControl
	{
		/// <summary>
		/// Session key under which an order being edited may be stored; DataBind reads it only when
		/// no DataItem was bound.
		/// </summary>
		private const string _OrderGroupDtoSessionKey = "CALRETEC.OrderGroup.Edit";
		private const string _OrderGroupDtoSessionStateKey = "CALRETEC.OrderGroup.State.Edit";

		protected BlockHeaderLight bhl;
		protected Label Label1;
		protected Label lblCustId;
		protected Label lblCustomerText;
		protected Label lblCustomer;
		protected Label Label2;
		protected Label lblEmailAddress;
		protected Label Label3;
		protected Label Label4;
		protected Button btnCancelOrder;

		protected void Page_Load(object sender, EventArgs e)
		{
		}

		public override void DataBind()
		{
			PurchaseOrder order = null;
			
			// A bound DataItem wins over the session copy; either one must be a PurchaseOrder or
			// the cast throws InvalidCastException.
			if (DataItem != null)
				order = (PurchaseOrder)DataItem;
			else if (Session[_OrderGroupDtoSessionKey] != null)
				order = (PurchaseOrder)Session[_OrderGroupDtoSessionKey];

			if (order != null)
			{
				lblCustId.Text = order.CustomerId.ToString();
				lblCustomer.Text = order.GetHtmlEncodedCustomerName();
				// The e-mail of the order's customer contact; none for an order without one.
				CustomerContact contact = CustomerContext.Current.GetContactById(order.CustomerId);
				lblEmailAddress.Text = contact == null ? string.Empty : contact.GetHtmlEncodedEmail();

				// The cancel button is disabled whenever an order was found; with no order its
				// markup state stays.
				btnCancelOrder.Enabled = false;
			}
		}
	}
}
