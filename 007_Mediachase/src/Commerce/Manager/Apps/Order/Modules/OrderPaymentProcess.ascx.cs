using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using EPiServer.ServiceLocation;
using EPiServer.Security;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Plugins.Payment;
using Mediachase.BusinessFoundation;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Common;
using EPiServer.Commerce.Order;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public partial class OrderPaymentProcess : MCDataBoundControl
	{
		#region Inject Fields
		/// <summary>
		/// Resolved lazily through the service locator, so the repository is only looked up when a
		/// save actually runs.
		/// </summary>
		private readonly Injected<IOrderRepository> _orderRepository = default(Injected<IOrderRepository>);
		#endregion

		#region Fields
		/// <summary>
		/// Cached per request by CurrentOrderGroup; null means not loaded yet.
		/// </summary>
		private IOrderGroup _orderGroup = null;
		/// <summary>
		/// Holds the last NewPaymentEventArgs bubbled up from a child control.
		/// </summary>
		private NewPaymentEventArgs _args;
		#endregion

		#region Properties
		/// <summary>
		/// Gets the payment id from query string.
		/// </summary>
		/// <value>The payment id.</value>
		protected int PaymentId
		{
			get
			{
				return ManagementHelper.GetIntFromQueryString("PaymentId");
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
		/// Gets the name of the command view.
		/// </summary>
		/// <value>The name of the command view.</value>
		protected string CommandViewName
		{
			get
			{
				return ManagementHelper.GetValueFromQueryString("CommandViewName", String.Empty);
			}
		}

		/// <summary>
		/// Gets the current order group.
		/// </summary>
		/// <value>The current order group.</value>
		protected EPiServer.Commerce.Order.IOrderGroup CurrentOrderGroup
		{
			get
			{
				// Loaded once per request, so payment creation and the later Save or RejectChanges
				// all act on the same instance.
				if (_orderGroup == null)
				{
					// An id of zero or less means an order still being created, which lives in the
					// session instead of the database.
					if (OrderGroupId > 0)
					{
						// Payment plans and purchase orders share the "id" key, so the command
						// view name decides which kind is loaded.
						if (CommandViewName.Equals("PaymentPlan-ObjectView"))
							_orderGroup = OrderHelper.GetPaymentPlanById(OrderGroupId);
						else
							_orderGroup = OrderHelper.GetPurchaseOrderById(OrderGroupId);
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
			lblErrorInfo.Text = string.Empty;

			if (!IsPostBack)
			{
				BindData();
			}

			// Button text, images and the cancel script are set on every request, postbacks
			// included.
			BindButtons();
		}
		#endregion

		/// <summary>
		/// Gets a value indicating whether this instance is edit mode.
		/// </summary>
		/// <value><c>true</c> if this instance is edit mode; otherwise, <c>false</c>.</value>
		protected bool IsEditMode
		{
			get
			{
				// A PaymentId of zero in the query string means a new payment is being added.
				return PaymentId != 0;
			}
		}

		/// <summary>
		/// Binds the buttons.
		/// </summary>
		private void BindButtons()
		{
			btnSave.Text = GetGlobalResourceObject("Common", "btnOK").ToString();
			btnSave.CustomImage = Page.ResolveUrl("~/Apps/MetaDataBase/images/ok-button.gif");

			btnCancel.Text = GetGlobalResourceObject("Common", "btnCancel").ToString();
			btnCancel.CustomImage = Page.ResolveUrl("~/Apps/MetaDataBase/images/cancel-button.gif");
			btnCancel.Attributes.Add("onclick", CommandHandler.GetCloseOpenedFrameScript(Page, string.Empty, false, true));
		}

		/// <summary>
		/// Binds the data.
		/// </summary>
		private void BindData()
		{
			TransactionTypeControl1.DataBind();
		}

		/// <summary>
		/// Catches the transaction type chosen in the child control and rebinds the payment method
		/// list for it. Returning false lets the event keep bubbling.
		/// </summary>
		protected override bool OnBubbleEvent(object source, EventArgs args)
		{
			if (args is NewPaymentEventArgs)
			{
				_args = args as NewPaymentEventArgs;
				PaymentMethodSelectControl1.PaymentId = _args.PaymentId;
				PaymentMethodSelectControl1.CurrentTransactionType = _args.TransactionType;
				PaymentMethodSelectControl1.DataBind();
			}
			return false;
		}

		protected void btnSave_ServerClick(object sender, EventArgs e)
		{
			Page.Validate();
			if (!Page.IsValid)
			{
				return;
			}

			Guid userId = PrincipalInfo.CurrentPrincipal.GetContactId();
			Guid? hasEditLocked;

			// When nobody holds the edit lock, this user takes it for the matching order kind and
			// is treated as the holder.
			if (!OrderHelper.IsPurchaseOrderInEditMode(OrderGroupId, out hasEditLocked))
			{
				if (CommandViewName.Equals("PaymentPlan-ObjectView"))
					OrderHelper.SwitchPaymentPlanToEditMode(CurrentOrderGroup as PaymentPlan, userId);
				else
					OrderHelper.SwitchPurchaseOrderToEditMode(CurrentOrderGroup as PurchaseOrder, userId);
				hasEditLocked = userId;
			}

			// If another user holds the lock, nothing is saved, yet the frame still closes below.
			if (userId == hasEditLocked)
			{
				try
				{
					this.PaymentMethodSelectControl1.CreatePayment();
					_orderRepository.Service.Save(CurrentOrderGroup);
				}
				catch (Exception ex)
				{
					((OrderGroup)CurrentOrderGroup).RejectChanges(OrderContext.MetaDataContext);
					lblErrorInfo.Text = ex.Message;
					lblErrorInfo.Visible = true;
					// Returns before the frame-close script, so the dialog stays open with the
					// error shown; the finally block still runs first.
					return;
				}
				finally
				{
					// The lock is always released, on success and on failure, even when it was
					// held before this click.
					OrderHelper.ExitPurchaseOrderFromEditMode(OrderGroupId);
				}
			}
			// Asks the parent view to rebind so the new payment shows up once the frame closes.
			CHelper.RequireDataBind();
			string commandParameter = string.Empty;
			if (!string.IsNullOrEmpty(CommandName))
			{
				commandParameter = (new CommandParameters(CommandName)).ToString();
			}
			CommandHandler.RegisterCloseOpenedFrameScript(Page, commandParameter, true);
		}
	}
}
