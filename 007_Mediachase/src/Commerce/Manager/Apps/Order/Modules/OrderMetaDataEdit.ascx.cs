/*
 * Edits the meta-field values of one existing order group, which is a purchase order or a payment
 * plan depending on the CommandViewName query value; a missing value means purchase order. Every
 * Page_Load rebuilds the MetaDataTab editor against the meta class and the lazily loaded
 * CurrentOrderGroup. On a postback the editor is therefore already bound when the Save click
 * handler runs after Load. Saving first makes sure the current contact holds the order's edit
 * lock, then writes the tab's values into the order group and registers script that closes the
 * hosting frame.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.DataAbstraction;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Core.MetaData;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Security;
using Mediachase.Ibn.Web.UI;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Interfaces;

#endregion

namespace Mediachase.Commerce.Manager.Apps.Order.Modules {
	/// <summary>
	/// Edits the meta fields of a purchase order or payment plan.
	/// </summary>
	public partial class OrderMetaDataEdit : MCDataBoundControl, IFrameFormControl {
		/// <summary>
		/// Order group id from the "id" query value; zero or below makes CurrentOrderGroup ask
		/// OrderSessionManager for a new order group object instead of loading one.
		/// </summary>
		public int OrderGroupId {
			get { return ManagementHelper.GetIntFromQueryString("id"); }
		}

		public Guid CustomerId {
			get { return ManagementHelper.GetGuidFromQueryString("customerid"); }
		}

		private EPiServer.Commerce.Order.IOrderGroup _orderGroup;

		/// <summary>
		/// Loaded once and cached in _orderGroup for this control instance; the payment-plan branch
		/// is taken only when CommandViewName equals "PaymentPlan-ObjectView" exactly, so any other
		/// or absent value loads a purchase order.
		/// </summary>
		protected EPiServer.Commerce.Order.IOrderGroup CurrentOrderGroup {
			get {
				if (_orderGroup == null) {
					if (OrderGroupId > 0) {
						if (ManagementHelper.GetValueFromQueryString("CommandViewName", "PurchaseOrder-ObjectView").Equals("PaymentPlan-ObjectView")) {
							_orderGroup = OrderHelper.GetPaymentPlanById(OrderGroupId);
						}
						else {
							_orderGroup = OrderHelper.GetPurchaseOrderById(OrderGroupId);
						}
					}
					else {
						_orderGroup = OrderSessionManager.GetNewOrderGroupObject(OrderGroupId, 0);
					}
				}

				return _orderGroup;
			}
		}

		/// <summary>
		/// Command name passed back when the frame closes; empty when the query value is absent.
		/// </summary>
		protected string CommandName {
			get {
				if (Request.QueryString["commandName"] == null)
					return string.Empty;
				return Request.QueryString["commandName"];
			}
		}

		#region Events
		protected void Page_Load(object sender, EventArgs e) {
			BindMetaForm();
			BindButtons();
		}
		#endregion

		#region Methods
		private void BindButtons() {
			this.btnSave.Text = GetGlobalResourceObject("Common", "btnOK").ToString();
			this.btnSave.CustomImage = Page.ResolveUrl("~/Apps/MetaDataBase/images/ok-button.gif");
			this.btnCancel.Text = GetGlobalResourceObject("Common", "btnCancel").ToString();
			this.btnCancel.CustomImage = Page.ResolveUrl("~/Apps/MetaDataBase/images/cancel-button.gif");
			btnCancel.Attributes.Add("onclick", CommandHandler.GetCloseOpenedFrameScript(Page, string.Empty, false, true));
		}

		protected void btnSave_ServerClick(object sender, EventArgs e) {
			Page.Validate();
			if (Page.IsValid == false)
				return;

			// set users lock on the order
			var currentUserId = PrincipalInfo.CurrentPrincipal.GetContactId();
			Guid? userLockId;
			// When the order is not reported as being in edit mode, it is switched to edit mode
			// for the current contact, who is then taken as the lock holder; otherwise userLockId
			// keeps the holder returned by the helper.
			if (!OrderHelper.IsPurchaseOrderInEditMode(OrderGroupId, out userLockId)) {

				if (!String.IsNullOrEmpty(Request.QueryString["CommandViewName"]) && Request.QueryString["CommandViewName"].Equals("PaymentPlan-ObjectView"))
					OrderHelper.SwitchPaymentPlanToEditMode(CurrentOrderGroup as PaymentPlan, currentUserId);
				else
					OrderHelper.SwitchPurchaseOrderToEditMode(CurrentOrderGroup as PurchaseOrder, currentUserId);

				userLockId = currentUserId;
			}

			// if user has the lock then save it
			if (currentUserId == userLockId) {

				// Runs only for the lock holder; when another contact holds the lock nothing is
				// saved, yet the frame is still closed below.
				try {
					MetaDataTab.MDContext = OrderContext.MetaDataContext;

					PaymentPlan paymentPlan = null;
					PurchaseOrder po = null;
					if (ManagementHelper.GetValueFromQueryString("CommandViewName", "PurchaseOrder-ObjectView").Equals("PaymentPlan-ObjectView")) {
						paymentPlan = CurrentOrderGroup as PaymentPlan;
						MetaDataTab.SaveChanges(paymentPlan);
					}
					else {
						po = CurrentOrderGroup as PurchaseOrder;
						MetaDataTab.SaveChanges(po);
					}
				}
				catch (Exception) {
					// Any exception while saving ends the handler here, so no data-bind request or
					// closing script is registered and the frame stays open.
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

		private void BindMetaForm() {
			// Uses the same CommandViewName test as CurrentOrderGroup, so the editor's fields
			// belong to the class of the object that was loaded.
			string className = ManagementHelper.GetValueFromQueryString("CommandViewName", "PurchaseOrder-ObjectView").Equals("PaymentPlan-ObjectView") ? "PaymentPlan" : "PurchaseOrder";
			MetaClass meta = null;

			meta = MetaClass.Load(OrderContext.MetaDataContext, className);
			MetaDataTab.MetaClassId = meta.Id;

			// Get all languages avaliable in this version of commerce.
			ILanguageBranchRepository repository = ServiceLocator.Current.GetInstance<ILanguageBranchRepository>();

			// Add global class languages
			MetaDataTab.Languages = repository.ListEnabled().Select(b => b.Culture.Name).ToArray();

			// Maps each enabled culture name to the same order group object, because the order has
			// one set of meta values; Dictionary.Add throws if a culture name repeats.
			Dictionary<string, MetaObject> areaTotalsInTabs = new Dictionary<string, MetaObject>();
			foreach (string lang in MetaDataTab.Languages) {
				if (className.Equals("PaymentPlan"))
					areaTotalsInTabs.Add(lang, CurrentOrderGroup as PaymentPlan);
				else
					areaTotalsInTabs.Add(lang, CurrentOrderGroup as PurchaseOrder);
			}

			MetaDataTab.IsCreate = false;
			MetaDataTab.MDContext = OrderContext.MetaDataContext;

			//To prevent current meta object to be reset...
			MetaDataTab.LoadOrderGroupContext(areaTotalsInTabs);
			this.MetaDataTab.DataBind();
		}
		#endregion

		#region IFrameFormControl Members
		public string ValidationGroup {
			get {
				return "";
			}
		}

		/// <summary>
		/// Values are persisted by btnSave_ServerClick rather than through the frame form
		/// interface, so loading does nothing and SaveControlValues throws NotSupportedException.
		/// </summary>
		public void LoadControlValues(object sender) { }

		public System.Collections.Generic.IDictionary<string, string> SaveControlValues(object sender) {
			throw new NotSupportedException();
		}

		#endregion
	}
}
