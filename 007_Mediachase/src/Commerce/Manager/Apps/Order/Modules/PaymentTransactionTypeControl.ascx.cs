namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	using System;
	using System.Linq;
	using Mediachase.BusinessFoundation;
	using Mediachase.Commerce.Manager.Apps_Code.Order;
	using Mediachase.Commerce.Orders;
	using Mediachase.Commerce.Orders.Managers;
	using Mediachase.Web.Console;
	using Mediachase.Web.Console.Common;
	using EPiServer.Commerce.Order;

	/// <summary>
	/// Summary description for PaymentTransactionTypeControl.
	/// </summary>
	public class PaymentTransactionTypeControl : MCDataBoundControl
	{
		#region Fields

		private IOrderGroup _orderGroup;

		protected System.Web.UI.WebControls.Panel pnlTransactionType;
		protected System.Web.UI.WebControls.DropDownList ddlTransactionType;
		protected System.Web.UI.WebControls.Panel pnlOrderPayments;
		protected System.Web.UI.WebControls.Label ExistingPayments;
		protected System.Web.UI.WebControls.RadioButtonList rblOrderPayments;

		#endregion

		#region Public Properties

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
		/// Gets or sets the type of the tran.
		/// </summary>
		/// <value>The type of the tran.</value>
		public string TranType { get; set; }

		/// <summary>
		/// Gets the type of the current transaction.
		/// </summary>
		/// <value>The type of the current transaction.</value>
		public TransactionType? CurrentTransactionType
		{
			get
			{
				// An explicit TranType takes precedence over the "type" query-string value; the
				// drop-down is only used when both are empty.
				string type = TranType;

				if (String.IsNullOrEmpty(type))
					type = ManagementHelper.GetValueFromQueryString("type", String.Empty);

				if (String.IsNullOrEmpty(type))
					return null;

				// Enum.Parse is case-sensitive here and throws on a name that is not a
				// TransactionType member.
				return (TransactionType)Enum.Parse(typeof(TransactionType), type);
			}
		}

		/// <summary>
		/// Gets the selected transaction type.
		/// </summary>
		/// <value>The selected transaction type.</value>
		public TransactionType SelectedTransactionType
		{
			get
			{
				// When a fixed transaction type is set, the drop-down is hidden and never read, so
				// its empty selection cannot reach Enum.Parse.
				if (this.CurrentTransactionType.HasValue)
					return CurrentTransactionType.Value;
				else
					return (TransactionType)Enum.Parse(typeof(TransactionType), ddlTransactionType.SelectedValue);
			}
		}

		/// <summary>
		/// Gets the current order group.
		/// </summary>
		/// <value>The current order group.</value>
		protected IOrderGroup CurrentOrderGroup
		{
			get
			{
				if (_orderGroup == null)
				{
					// A positive id loads a saved order: a payment plan when the view is
					// "PaymentPlan-ObjectView", otherwise a purchase order. Zero or a missing id
					// falls back to the session's new order group.
					if (OrderGroupId > 0)
					{
						if (ManagementHelper.GetViewIdFromQueryString().Equals("PaymentPlan-ObjectView"))
						{
							_orderGroup = OrderHelper.GetPaymentPlanById(OrderGroupId);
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
		/// Gets the payment id.
		/// </summary>
		/// <value>The payment id.</value>
		public int PaymentId
		{
			get
			{
				int id = 0;
				// Returns 0 when nothing is selected, which is the same value as the "New" entry,
				// so callers cannot tell the two apart.
				if (rblOrderPayments.SelectedIndex >= 0)
					id = int.Parse(rblOrderPayments.SelectedValue);
				return id;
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
		}

		/// <summary>
		/// Raises the <see cref="E:System.Web.UI.Control.Init"></see> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"></see> object that contains the event data.</param>
		protected override void OnInit(EventArgs e)
		{
			ddlTransactionType.SelectedIndexChanged += new EventHandler(ddlTransactionType_SelectedIndexChanged);
			rblOrderPayments.SelectedIndexChanged += new EventHandler(rblOrderPayments_SelectedIndexChanged);
			base.OnInit(e);
		}

		/// <summary>
		/// Handles the SelectedIndexChanged event of the rblOrderPayments control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void rblOrderPayments_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Bubbles the current type and payment id up to the parent so it can switch between
			// editing an existing payment and creating a new one.
			RaiseBubbleEvent(this, new NewPaymentEventArgs(this.SelectedTransactionType, PaymentId));
		}

		/// <summary>
		/// Handles the SelectedIndexChanged event of the ddlTransactionType control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void ddlTransactionType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The payment list is rebuilt before bubbling so that PaymentId reflects the first
			// entry for the new type and not a stale selection.
			BindData();
			RaiseBubbleEvent(this, new NewPaymentEventArgs(this.SelectedTransactionType, PaymentId));
		}

		/// <summary>
		/// Binds the data to the data source.
		/// </summary>
		public override void DataBind()
		{
			// The drop-down is only filled when no type is fixed by TranType or the query string;
			// otherwise its panel is hidden.
			if (!CurrentTransactionType.HasValue)
			{
				// Add items to drop down , enum values
				ddlTransactionType.Items.Clear();

				if (CurrentOrderGroup != null && CurrentOrderGroup.Forms.Any())
				{
					var orderForm = CurrentOrderGroup.GetFirstForm();

					foreach (TransactionType type in Enum.GetValues(typeof(TransactionType)))
					{
						// CaptureOnly is never offered. Capture and Credit are listed only when
						// the first form already holds a payment they can apply to.
						if (type != TransactionType.CaptureOnly)
						{
							if (type == TransactionType.Capture || type == TransactionType.Credit)
							{
								// Add the transaction reference when there is completed transaction available for it.
								if (PaymentTransactionTypeManager.GetAvailablePaymentsByTransactionType(orderForm.Payments.Cast<Payment>(), type).Count() > 0)
									ddlTransactionType.Items.Add(Enum.GetName(typeof(TransactionType), type));
							}
							else
							{
								ddlTransactionType.Items.Add(Enum.GetName(typeof(TransactionType), type));
							}
						}
					}
				}
			}
			else
			{
				pnlTransactionType.Visible = false;
			}


			// Runs on both branches so the payment list always matches SelectedTransactionType,
			// which comes from the first drop-down item when nothing is fixed.
			BindData();
			if (CurrentTransactionType.HasValue || ddlTransactionType.Items.Count > 0)
				RaiseBubbleEvent(this, new NewPaymentEventArgs(this.SelectedTransactionType, PaymentId));
		}

		/// <summary>
		/// Binds the data.
		/// </summary>
		private void BindData()
		{
			string val = string.Empty;

			// Get all available payments
			rblOrderPayments.Items.Clear();
			// Only the first order form's payments are considered; an order with no forms leaves
			// the list empty and the panel unchanged.
			if (CurrentOrderGroup != null && CurrentOrderGroup.Forms.Any())
			{
				IOrderForm orderForm = CurrentOrderGroup.GetFirstForm();
				var availablePayments = PaymentTransactionTypeManager.GetAvailablePaymentsByTransactionType(orderForm.Payments.Cast<Payment>(), SelectedTransactionType);

				if (availablePayments.Count() > 0)
				{
					pnlOrderPayments.Visible = true;

					Currency currency = new Currency(this.CurrentOrderGroup.Currency);
					var formatInfo = ManagementContext.Current.ConsoleUICulture;
					string amountFormat = "#0.00";

					foreach (Payment pay in availablePayments)
					{
						var payDto = PaymentManager.GetPaymentMethod(pay.PaymentMethodId);
						// A payment is listed only if its method exists, is assigned to the
						// order's market, and has an active row. MarketId.Value throws when the
						// order has no market.
						if (payDto != null &&
							payDto.MarketPaymentMethods.Any(p => p.MarketId == CurrentOrderGroup.MarketId.Value) &&
							payDto.PaymentMethod.Any(p => p.IsActive))
						{
							val = string.Format("{0} ({1}) - {2}", pay.PaymentMethodName, pay.TransactionType, new Money(pay.Amount, currency).ToString(amountFormat, formatInfo));
							rblOrderPayments.Items.Add(new System.Web.UI.WebControls.ListItem(val, pay.PaymentId.ToString()));
						}
					}

					// Add new payment

					val = string.Format("New {0}", this.SelectedTransactionType);
					rblOrderPayments.Items.Add(new System.Web.UI.WebControls.ListItem(val, "0"));

					// Preselects the first entry, which is an existing payment when any passed the
					// filter, else the "New" entry.
					rblOrderPayments.SelectedIndex = 0;
				}
				else
				{
					this.pnlOrderPayments.Visible = false;
				}
			}
		}

		#endregion

		#endregion
	}
}
