using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Common;
using Resources;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	/// <summary>
	/// Represents the code-behind for OrderLineItemChangeState Module
	/// </summary>
	public partial class OrderLineItemChangeState : System.Web.UI.UserControl
	{
		#region --- Private Members ---
		/// <summary>
		/// Loaded once per request by CurrentOrderGroup and reused after that.
		/// </summary>
		private OrderGroup _orderGroup;

		/// <summary>
		/// Gets the line item id.
		/// </summary>
		/// <value>The line item id.</value>
		protected int LineItemId
		{
			get
			{
				return ManagementHelper.GetIntFromQueryString("LineItemId");
			}
		}

		/// <summary>
		/// Gets the current order group id.
		/// </summary>
		/// <value>The current order group id.</value>
		public int OrderGroupId
		{
			get
			{
				return ManagementHelper.GetIntFromQueryString("id");
			}
		}

		/// <summary>
		/// Gets the CurrentOrderGroup.
		/// </summary>
		/// <value>The CurrentOrderGroup</value>
		protected OrderGroup CurrentOrderGroup
		{
			get
			{
				if (_orderGroup == null)
				{
					if (OrderGroupId > 0)
					{
						// The view id chooses whether the id is read as a payment plan or as a
						// purchase order.
						if (ManagementHelper.GetViewIdFromQueryString().Equals("PaymentPlan-ObjectView"))
							_orderGroup = OrderHelper.GetPaymentPlanById(OrderGroupId) as OrderGroup;
						else
							_orderGroup = OrderHelper.GetPurchaseOrderById(OrderGroupId);
					}
					else
					{
						// An id of 0 or less means a new order group held in session rather than
						// one in the database.
						_orderGroup = OrderSessionManager.GetNewOrderGroupObject(OrderGroupId, 0);
					}
				}
				return _orderGroup;
			}
		}

		/// <summary>
		/// Gets the current line item.
		/// </summary>
		/// <value>The current line item.</value>
		protected LineItem CurrentLineItem
		{
			get
			{
				// Only the first order form is searched, so a line item on any other form is not
				// found.
				return (CurrentOrderGroup.OrderForms[0]).LineItems.FindItem(LineItemId);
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
				return Request.QueryString["commandName"] ?? string.Empty;
			}
		}
		#endregion

		#region --- Event Handling ---

		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				// Bound only on the first load, so a postback keeps the status the user picked.
				BindDD();				
			}

			BindButtons();
		}

		/// <summary>
		/// Binds the DD.
		/// </summary>
		private void BindDD()
		{
			ddStates.DataSource=GetAllItems();
			ddStates.DataTextField = "Text";
			ddStates.DataValueField = "Value";
			ddStates.DataBind();

			// When no status is set, the "Select status" placeholder at index 0 is shown.
			if (string.IsNullOrEmpty(CurrentLineItem.Status))
			{
				ddStates.SelectedIndex = 0;
			}
			else
			{
				foreach (ListItem item in ddStates.Items)
				{
					// The placeholder is never preselected, so an unknown status leaves no stored
					// value matched.
					if (item.Value != "Select status" && item.Value != "-1")
						item.Selected = (item.Value == CurrentLineItem.Status);
					else
						item.Selected = false;
				}
			}
		}

		private void BindButtons()
		{
			btnSave.Text = GetGlobalResourceObject("Common", "btnOK").ToString();
			btnSave.CustomImage = this.Page.ResolveUrl("~/Apps/MetaDataBase/images/ok-button.gif");

			btnCancel.Text = GetGlobalResourceObject("Common", "btnCancel").ToString();
			btnCancel.CustomImage = this.Page.ResolveUrl("~/Apps/MetaDataBase/images/cancel-button.gif");
			btnCancel.Attributes.Add("onclick", CommandHandler.GetCloseOpenedFrameScript(this.Page, string.Empty, false, true));
		}

		/// <summary>
		/// Void OK_Click handler
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void btnSave_ServerClick(object sender, EventArgs e)
		{
			// The placeholder value "-1" is saved as the status if the user leaves it selected.
			CurrentLineItem.Status = ddStates.SelectedValue;
			// The status is set on the line item in memory only; this handler does not save the
			// order group.
			CHelper.RequireDataBind();

			// Close window and refresh PO grid by execution of command
			string eventArg = string.Empty;
			if (!string.IsNullOrEmpty(CommandName))
				eventArg = new CommandParameters(CommandName).ToString();

			CommandHandler.RegisterCloseOpenedFrameScript(this.Page, eventArg, true);
		}

		public List<ListItem> GetAllItems()
		{
			List<ListItem> lst=new List<ListItem>();
			// add default value
			lst.Add(new ListItem("Select status", "-1"));

			lst.Add(new ListItem(OrderStrings.LineItemNew, "New"));
			lst.Add(new ListItem(OrderStrings.LineItemProcessed, "Processed"));
			lst.Add(new ListItem(OrderStrings.LineItemNotAvailable, "NotAvailable"));
			lst.Add(new ListItem(OrderStrings.LineItemOrdered, "Ordered"));
			lst.Add(new ListItem(OrderStrings.LineItemReadyToSend, "ReadyToSend"));
			// The stored value is "ItemSent", which differs from the resource name, so other code
			// reading statuses must use this value.
			lst.Add(new ListItem(OrderStrings.LineItemSent, "ItemSent"));
			lst.Add(new ListItem(OrderStrings.LineItemReturnToSeller, "ReturnToSeller"));
			lst.Add(new ListItem(OrderStrings.LineItemApproving, "Approving"));

			return lst;
		}
		#endregion
	}
}
