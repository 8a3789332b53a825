/*
 * Shows a payment plan's id, creation time, total and currency, and wires up a quick-edit button.
 * Page_Load registers the btn_QuickEditOrder command under the PurchaseOrder-ObjectView view and
 * binds its script to the button. OnPreRender enables the button only when IsEditMode allows.
 * LoadControlValues fills the labels from the order the form framework supplies.
 */
using System;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.MetaForm;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Customers;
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
	/// Summary description for PaymentPlanStatus.
	/// </summary>
	public class PaymentPlanStatus : System.Web.UI.UserControl, IFormDocumentControl
	{
		private OrderGroup _order;

		protected System.Web.UI.WebControls.Button btnEditInfo;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label lblNo;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label lblCreated;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label lblOrderTotal;
		protected System.Web.UI.WebControls.Label lblCurrency;
		protected System.Web.UI.WebControls.Label lblCurrencyValue;

		/// <summary>
		/// An OrderGroupId stored in HttpContext.Items wins over the id query string value;
		/// IsEditMode skips its lookup when this is 0.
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

		#region PageHandlers
		protected void Page_Load(object sender, EventArgs e)
		{
			CommandManager cm = CommandManager.GetCurrent(this.Page);

			CommandParameters cmdParams = new CommandParameters("btn_QuickEditOrder");
			string cmd = cm.AddCommand("OrderShipment", "PurchaseOrder-ObjectView", "ButtonsHolder", cmdParams);
			// Returning false after the command script keeps the click from posting back.
			this.btnEditInfo.Attributes.Add("onclick", "{" + cmd + ";return false;}");
		}

		protected override void OnPreRender(EventArgs e)
		{
			//Disable controls if PO is not in Edit mode
			this.btnEditInfo.Enabled = IsEditMode();

			base.OnPreRender(e);
		}
		#endregion

		#region IFormDocumentControl members

		#region LoadControlValues
		/// <summary>
		/// Loads the control values.
		/// </summary>
		/// <param name="Sender">The sender.</param>
		public void LoadControlValues(Object Sender)
		{		
			// A null sender keeps any order loaded earlier.
			if(Sender!=null)
				_order = (OrderGroup)Sender;

			if(_order!=null)
			{
				this.lblNo.Text = _order.OrderGroupId.ToString();
				lblCreated.Text = _order.Created.ToLocalTime().ToString();
				// F2 gives two decimals with no currency sign, e.g. 12.5 becomes 12.50, using the
				// current culture's decimal separator.
				this.lblOrderTotal.Text = _order.Total.ToString("F2");

				this.lblCurrencyValue.Text = _order.BillingCurrency;				
			}
		}
		#endregion

		public void SaveControlValues(Object Sender)
		{ }
		#endregion

		/// <summary>
		/// The button stays enabled unless the order is in edit mode held by another contact.
		/// Comparing the nullable holder id with the current contact id is false when the holder id
		/// is null.
		/// </summary>
		private bool IsEditMode()
		{
			bool result = true;
			
			//get current user id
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
