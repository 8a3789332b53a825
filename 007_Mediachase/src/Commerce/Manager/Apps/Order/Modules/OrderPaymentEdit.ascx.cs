/*
 * Creates a payment on an order group's first order form, or edits the one found by the PaymentId
 * query value, where 0 means create. The payment type dropdown lists the child meta classes of
 * "OrderFormPayment". Its selection drives both the Payment subclass used for a new payment and
 * the meta class shown in MetaDataTab. BindData fills the dropdowns and fields on the first
 * request, while BindMetaForm rebinds the meta editor on every load and on each type change. Save
 * takes the order's edit lock if it is free, copies the form into the payment, writes the meta
 * fields and closes the frame.
 */
using System;
using System.Linq;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Core.MetaData;
using Mediachase.Web.Console.Interfaces;
using Mediachase.BusinessFoundation;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Common;
using Mediachase.Commerce.Orders;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.MetaDataPlus;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Manager.Apps.Order.Modules;
using Mediachase.Commerce.Core.Managers;
using Mediachase.Commerce.Security;
using EPiServer.Security;
using System.Collections.Generic;
using Mediachase.BusinessFoundation.Data;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	// The back office's own Mediachase.Commerce.Manager.Orders namespace would hide the order classes
	using Orders = Mediachase.Commerce.Orders;
	/// <summary>
	/// Creates or edits a payment of a purchase order or payment plan.
	/// </summary>
	public partial class OrderPaymentEdit : MCDataBoundControl
	{
		#region Protected Properties
		protected int PaymentId
		{
			get
			{
				return ManagementHelper.GetIntFromQueryString("PaymentId");
			}
		}

		public int OrderGroupId
		{
			get
			{
				return ManagementHelper.GetIntFromQueryString("id");
			}
		}

		public Guid CustomerId
		{
			get
			{
				return ManagementHelper.GetGuidFromQueryString("customerid");
			}
		}

		private Orders.OrderGroup _orderGroup;

		protected Orders.OrderGroup CurrentOrderGroup
		{
			get
			{
				if (_orderGroup == null)
				{
					if (OrderGroupId > 0)
					{
						if (!String.IsNullOrEmpty(Request.QueryString["CommandViewName"]) && Request.QueryString["CommandViewName"].Equals("PaymentPlan-ObjectView"))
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

		/// <summary>
		/// Maps the selected meta class to a Payment subclass by creating an instance of every type
		/// that inherits Payment and comparing its MetaClass.Id. Returns the first match, or null
		/// when none matches; int.Parse throws if the dropdown has no selection.
		/// </summary>
		protected Type SelectedPaymentType
		{
			get
			{
				Type result = null;
				MetaClass meta = MetaClass.Load(OrderContext.MetaDataContext, int.Parse(PaymentType.SelectedValue));
				if (meta != null)
				{
					foreach (Type t in ReflectionHelper.GetInheritedClasses(typeof(Commerce.Orders.Payment)))
					{
						Payment dummy = new ClassInfo(t).CreateInstance() as Payment;
						if (dummy.MetaClass.Id == meta.Id)
						{
							result = t;
							break;
						}
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Not cached: each access searches the first order form's payments again, so it relies on
		/// at least one order form existing and returns null in create mode or when no payment has
		/// that id.
		/// </summary>
		protected Payment CurrentPayment
		{
			get
			{
				return CurrentOrderGroup.OrderForms[0].Payments.ToArray().FirstOrDefault(x => x.PaymentId == PaymentId);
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

		#region Event Handlers
		protected void Page_Load(object sender, EventArgs e)
		{
			lblErrorInfo.Text = string.Empty;

			if (!Page.IsPostBack)
			{
				BindData();
			}

			// The type can't change in edit mode, because both the meta editor and
			// SelectedPaymentType follow this dropdown.
			PaymentType.Enabled = !IsEditMode;
			BindButtons();
			// Rebound on every request, including postbacks, so the editor exists for the posted
			// type before the Save click handler runs after Load.
			BindMetaForm();
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			// Attached in OnInit so the handler is in place before postback change events are
			// raised; MDContext is set here so the tab has its context before Load binds it.
			PaymentType.SelectedIndexChanged += new EventHandler(this.PaymentType_SelectedIndexChanged);

			MetaDataTab.MDContext = OrderContext.MetaDataContext;
		}
		#endregion

		#region Protected Methods
		protected bool IsEditMode
		{
			get
			{
				return PaymentId != 0;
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

		private void PaymentType_SelectedIndexChanged(object sender, EventArgs e)
		{
			BindMetaForm();
			// Refreshes DialogContentPanel so the partial postback returns the redrawn meta
			// fields.
			DialogContentPanel.Update();
		}

		private void BindData()
		{
			MetaClass paymentParentClass = MetaClass.Load(OrderContext.MetaDataContext, "OrderFormPayment");
			PaymentType.Items.Clear();
			if (paymentParentClass != null)
			{
				foreach (MetaClass paymentClass in paymentParentClass.ChildClasses)
				{
					PaymentType.Items.Add(new System.Web.UI.WebControls.ListItem(paymentClass.FriendlyName, paymentClass.Id.ToString()));
				}
				PaymentType.Items[0].Selected = true;
			}

			PaymentMethodList.DataSource = PaymentManager.GetPaymentMethods(CommonSettingsManager.GetDefaultLanguage());
			PaymentMethodList.DataBind();

			if (IsEditMode)
			{
				ManagementHelper.SelectListItem(PaymentStatus, CurrentPayment.Status, StringComparer.Ordinal);
				ManagementHelper.SelectListItem(PaymentType, CurrentPayment.MetaClass.Id);
				ManagementHelper.SelectListItem(PaymentMethodList, CurrentPayment.PaymentMethodId);

				MetaDataTab.ObjectId = CurrentPayment.PaymentId;

				// Two decimals without grouping, e.g. 1234.5 becomes "1234.50"; a new payment
				// starts at "0.00".
				Amount.Text = CurrentPayment.Amount.ToString("#0.00");
				Name.Text = CurrentPayment.PaymentMethodName;
			}
			else
			{
				Amount.Text = (decimal.Zero).ToString("#0.00");
				Name.Text = "";
			}
		}

		private void BindMetaForm()
		{
			MetaDataTab.MetaClassId = int.Parse(PaymentType.SelectedValue);

			Dictionary<string, MetaObject> paymentTabContext = new Dictionary<string, MetaObject>();

			MetaObject metaObject = null;
			// The existing payment supplies values only while its meta class equals the selected
			// type; otherwise null is passed and the editor shows empty fields for the chosen
			// class.
			if (CurrentPayment != null && CurrentPayment.MetaClass.Id.ToString() == PaymentType.SelectedValue)
			{
				metaObject = CurrentPayment;
			}

			// Only the first configured language is used as the key, so payment meta values are
			// edited in a single language.
			paymentTabContext.Add(MetaDataTab.Languages[0], metaObject);

			var collection = new Dictionary<string, object> { { "MetaObjectsContext", paymentTabContext } };

			MetaDataTab.LoadContext(collection);
			MetaDataTab.DataBind();
		}

		protected void btnSave_ServerClick(object sender, EventArgs e)
		{
			Page.Validate();

			if (Page.IsValid == false)
				return;

			// set users lock on the order
			var currentUserId = PrincipalInfo.CurrentPrincipal.GetContactId();
			Guid? userLockId;

			// If the order is not reported as in edit mode, it is locked for the current contact,
			// who then counts as holder.
			if (!OrderHelper.IsPurchaseOrderInEditMode(OrderGroupId, out userLockId))
			{
				if (!String.IsNullOrEmpty(Request.QueryString["CommandViewName"]) && Request.QueryString["CommandViewName"].Equals("PaymentPlan-ObjectView"))
					OrderHelper.SwitchPaymentPlanToEditMode(CurrentOrderGroup as Orders.PaymentPlan, currentUserId);
				else
					OrderHelper.SwitchPurchaseOrderToEditMode(CurrentOrderGroup as Orders.PurchaseOrder, currentUserId);

				userLockId = currentUserId;
			}

			// if user has the lock then save it
			if (currentUserId == userLockId)
			{
				Payment payment = null;
				if (!IsEditMode)
				{
					// A new payment is added to the first order form, using the Payment subclass
					// matched to the chosen meta class.
					payment = CurrentOrderGroup.OrderForms[0].Payments.AddNew(SelectedPaymentType);
				}
				else
				{
					payment = CurrentPayment;
				}

				payment.Amount = decimal.Parse(Amount.Text);
				payment.Status = PaymentStatus.SelectedValue;
				payment.PaymentMethodId = new Guid(PaymentMethodList.SelectedValue);
				payment.PaymentMethodName = Name.Text;
				payment.PaymentMethodId = new Guid(PaymentMethodList.SelectedValue);

				MetaDataTab.ObjectId = payment.PaymentId;

				// The key joins the tab's context-key prefix with the first language, matching the
				// single-language context built in BindMetaForm, so SaveChanges writes the meta
				// fields into this payment.
				var collection = new Dictionary<string, object> { { MetaDataTab._MetaObjectContextKey + MetaDataTab.Languages[0], payment } };

				MetaDataTab.SaveChanges(collection);

				CHelper.RequireDataBind();	// updates frame item state

			}

			// Register Closing script
			var commandParameterString = String.Empty;
			if (!string.IsNullOrEmpty(CommandName))
				commandParameterString = new CommandParameters(CommandName).ToString();
			
			
			// Registered whether or not the save ran, so a contact without the lock sees the frame
			// close with nothing changed.
			CommandHandler.RegisterCloseOpenedFrameScript(Page, commandParameterString, true);
		}
		#endregion
	}
}
