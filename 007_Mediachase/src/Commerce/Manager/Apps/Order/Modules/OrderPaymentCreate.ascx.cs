/*
 * Adds a new payment to a purchase order or payment plan through PaymentMethodSelectControl1. The
 * payment-method control is data-bound only on the first request, while the buttons are set up on
 * every request. On Save the order is put under the current contact's edit lock if nobody holds
 * it, the child control creates the payment, and script is registered to close the frame. A
 * failure in CreatePayment is shown in lblErrorInfo and leaves the dialog open.
 */
using System;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Web.Console.Interfaces;
using Mediachase.BusinessFoundation;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Common;
using Mediachase.Commerce.Manager.Core.MetaData;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.MetaDataPlus;
using Mediachase.Commerce.Orders;
using System.Collections.Generic;
using Mediachase.Commerce.Security;
using EPiServer.Security;
using Mediachase.BusinessFoundation.Data;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	// The back office's own Mediachase.Commerce.Manager.Orders namespace would hide the order classes
	using Orders = Mediachase.Commerce.Orders;
	/// <summary>
	/// Creates a payment for a purchase order or payment plan.
	/// </summary>
	public partial class OrderPaymentCreate : MCDataBoundControl, IFrameFormControl
	{
		#region Event Handlers
		protected void Page_Load(object sender, EventArgs e)
		{
			lblErrorInfo.Text = string.Empty;

			if (!Page.IsPostBack)
			{
				BindData();
			}

			BindButtons();
		}
		#endregion

		#region Protected Properties
		public int OrderGroupId
		{
			get
			{
				return ManagementHelper.GetIntFromQueryString("id");
			}
		}

		private Orders.OrderGroup _orderGroup;

		/// <summary>
		/// Lazily loaded and cached for this control instance. An id above zero loads a payment
		/// plan or a purchase order depending on IsPaymentPlanView; otherwise a new order group
		/// object is requested from OrderSessionManager.
		/// </summary>
		protected Orders.OrderGroup CurrentOrderGroup
		{
			get
			{
				if (_orderGroup == null)
				{
					if (OrderGroupId > 0)
					{
						if (IsPaymentPlanView())
						{
							_orderGroup = OrderHelper.GetPaymentPlanById(OrderGroupId) as Orders.OrderGroup;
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

		protected string CommandName
		{
			get
			{
				return ManagementHelper.GetValueFromQueryString("commandName", string.Empty);
			}
		}
		#endregion

		#region Private Methods
		private void BindButtons()
		{
			this.btnSave.Text = GetGlobalResourceObject("Common", "btnOK").ToString();
			this.btnSave.CustomImage = Page.ResolveUrl("~/Apps/MetaDataBase/images/ok-button.gif");
			this.btnCancel.Text = GetGlobalResourceObject("Common", "btnCancel").ToString();
			this.btnCancel.CustomImage = Page.ResolveUrl("~/Apps/MetaDataBase/images/cancel-button.gif");
			btnCancel.Attributes.Add("onclick", CommandHandler.GetCloseOpenedFrameScript(Page, string.Empty, false, true));
		}

		private void BindData()
		{
			PaymentMethodSelectControl1.DataBind();
		}
		#endregion

		#region Protected Methods
		protected void btnSave_ServerClick(object sender, EventArgs e)
		{
			Page.Validate();
			if (Page.IsValid == false)
				return;

			// set users lock on the order
			var currentUserId = PrincipalInfo.CurrentPrincipal.GetContactId();
			Guid? userLockId;
			// If the order is not reported as in edit mode, it is switched to edit mode for the
			// current contact, who then counts as lock holder; otherwise userLockId is the holder
			// the helper returned.
			if (!OrderHelper.IsPurchaseOrderInEditMode(OrderGroupId, out userLockId))
			{
				if (IsPaymentPlanView())
					OrderHelper.SwitchPaymentPlanToEditMode(CurrentOrderGroup as Orders.PaymentPlan, currentUserId);
				else
					OrderHelper.SwitchPurchaseOrderToEditMode(CurrentOrderGroup as Orders.PurchaseOrder, currentUserId);

				userLockId = currentUserId;
			}

			// if user has the lock then save it
			if (currentUserId == userLockId)
			{
				// Only the lock holder creates the payment; if another contact holds the lock,
				// nothing is created but the frame is still closed below.
				try
				{
					PaymentMethodSelectControl1.CreatePayment();
				}
				catch (Exception ex)
				{
					lblErrorInfo.Text = ex.Message;
					lblErrorInfo.Visible = true;
					return;
				}
			}

			CHelper.RequireDataBind();	// updates frame item state

			// Register Closing script
			var commandParameterString = String.Empty;
			if (!string.IsNullOrEmpty(CommandName))
				commandParameterString = new CommandParameters(CommandName).ToString();

			
			CommandHandler.RegisterCloseOpenedFrameScript(Page, commandParameterString, true);
		}
		#endregion

		#region IFrameFormControl Members
		public string ValidationGroup
		{
			get
			{
				// Every frame form member throws NotSupportedException, so a host must not call
				// them; this dialog saves through btnSave_ServerClick instead.
				throw new NotSupportedException();
			}
		}

		public void LoadControlValues(object sender)
		{
			throw new NotSupportedException();
		}

		public IDictionary<string, string> SaveControlValues(object sender)
		{
			throw new NotSupportedException();
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Gets a value indicating whether this instance is payment plan view.
		/// </summary>
		/// <value><c>true</c> if this instance is payment plan view; otherwise, <c>false</c>.</value>
		private bool IsPaymentPlanView()
		{
			// Ordinal, case-sensitive match, so an absent or differently cased value counts as the
			// purchase-order view.
			return !String.IsNullOrEmpty(Request.QueryString["CommandViewName"]) && Request.QueryString["CommandViewName"].Equals("PaymentPlan-ObjectView");
		}

		#endregion

	}
}
