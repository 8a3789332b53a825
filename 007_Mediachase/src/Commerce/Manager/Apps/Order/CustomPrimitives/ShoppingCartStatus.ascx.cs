/*
 * Shows a shopping cart's id, creation time, order-level discount, total, currency and market,
 * with buttons to change the currency and the market. Page_Load registers one
 * ShoppingCart-ObjectView command per button and binds its script to the click. OnPreRender
 * enables both buttons only when IsEditMode allows. LoadControlValues reads the figures through
 * the IOrderGroup abstraction.
 */
using System;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.MetaForm;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Common;
using Mediachase.Commerce.Security;
using Mediachase.Commerce;
using EPiServer.Commerce.Order;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Apps.Order.CustomPrimitives
{
	/// <summary>
	/// Summary description for ShoppingCartStatus.
	/// </summary>
	public class ShoppingCartStatus : System.Web.UI.UserControl, IFormDocumentControl
	{
		protected System.Web.UI.WebControls.Button btnEditCurrency;
		protected System.Web.UI.WebControls.Button btnEditMarket;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label lblNo;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label lblCreated;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label lblOrderLevelDiscount;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label lblOrderTotal;
		protected System.Web.UI.WebControls.Label lblCurrency;
		protected System.Web.UI.WebControls.Label lblCurrencyValue;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label lblMarket;

		/// <summary>
		/// An OrderGroupId stored in HttpContext.Items wins over the id query string value; the
		/// stored object must be a boxed int.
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

			CommandParameters cmdParams = new CommandParameters("btn_QuickEditOrderSC");
			// Each button gets its own command, and return false in the onclick keeps the click
			// from posting back.
			string cmd = cm.AddCommand("", "ShoppingCart-ObjectView", "ButtonsHolder", cmdParams);
			this.btnEditCurrency.Attributes.Add("onclick", "{" + cmd + ";return false;}");

			cmdParams = new CommandParameters("btn_QuickEditOrderMarket");
			cmd = cm.AddCommand("", "ShoppingCart-ObjectView", "ButtonsHolder", cmdParams);
			this.btnEditMarket.Attributes.Add("onclick", "{" + cmd + ";return false;}");
		}

		protected override void OnPreRender(EventArgs e)
		{
			//Disable controls if PO is not in Edit mode
			this.btnEditCurrency.Enabled = IsEditMode();
			// IsEditMode is evaluated once per button, so the edit-mode lookup runs twice per
			// render.
			this.btnEditMarket.Enabled = IsEditMode();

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
			// A null sender leaves the labels as they are.
			IOrderGroup order = (IOrderGroup)Sender;

			if (order != null)
			{
				this.lblNo.Text = order.OrderLink.OrderGroupId.ToString();
				lblCreated.Text = order.Created.ToLocalTime().ToString();
				// The discount and the total are computed on each load by the
				// GetOrderDiscountTotal and GetTotal extension methods.
				this.lblOrderLevelDiscount.Text = order.GetOrderDiscountTotal().ToString();
				this.lblOrderTotal.Text = order.GetTotal().ToString();

				this.lblCurrencyValue.Text = order.Currency.CurrencyCode;
				// MarketId.Value is the market's id string, which is shown instead of a market
				// name.
				this.lblMarket.Text = order.MarketId.Value;
			}
		}
		#endregion

		public void SaveControlValues(Object Sender)
		{ }
		#endregion

		/// <summary>
		/// Returns true unless another contact holds the order in edit mode; an id of 0 skips the
		/// lookup.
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
