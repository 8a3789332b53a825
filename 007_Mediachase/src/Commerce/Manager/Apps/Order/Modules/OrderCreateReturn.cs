/*
 * Dialog control that creates or edits a return form on the purchase order named by the "id" query
 * string. On first load it puts the order into edit mode unless it is already locked. When no
 * ReturnOrderFormId is given, it reuses or creates a placeholder return form tagged with a
 * sentinel comment and gives it a return shipment built from the origin shipment. Every load then
 * binds the line item grid, invalidates promotions, recalculates the totals and registers a grid
 * edit command. Save writes the comment and runs the recalculation workflow. Cancel releases the
 * lock this dialog took and drops an unsaved form. Both close the dialog through a script that can
 * pass a return command.
 */
namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Web;
	using System.Web.UI.WebControls;
	using EPiServer;
	using Mediachase.BusinessFoundation;
	using Mediachase.Commerce.Manager.Apps_Code.Order;
	using Mediachase.Commerce.Manager.Core;
	using Mediachase.Commerce.Markets;
	using Mediachase.Commerce.Orders;
	using Mediachase.Commerce.Shared;
	using Mediachase.Ibn.Web.UI;
	using Mediachase.Web.Console.Common;
	using Mediachase.Web.Console.Controls;
	using Mediachase.Web.Console.Interfaces;
	using EPiServer.ServiceLocation;
	using EPiServer.Commerce.Order;
	using EPiServer.Security;
	using Mediachase.Commerce.Security;
	using EPiServer.Commerce.Order.Internal;
	using Mediachase.Commerce.Orders.Managers;

	/// <summary>
	///		Summary description for OrderCreateReturn.
	/// </summary>
	public class OrderCreateReturn : System.Web.UI.UserControl
	{
		/// <summary>
		/// Static service handles shared by all instances; each service is resolved through Service
		/// at the point of use.
		/// </summary>
		private static Injected<IReturnOrderService> _returnOrderService;
		private static Injected<IPurchaseOrderFactory> _purchaseOrderFactory;
		private static Injected<IReturnOrderFormCalculator> _returnOrderFormCalculator;
		private static Injected<IMarketService> _marketService;

		protected System.Web.UI.WebControls.Label lblErrorInfo;
		protected System.Web.UI.UpdatePanel DialogContentPanel;
		protected Mediachase.Commerce.Manager.Apps.Customer.Modules.CalretecListViewControlWithoutDockTop MyListView;
		protected Mediachase.Commerce.Manager.Apps.Common.Design.BlockHeaderLight BlockHeaderLight1;
		protected System.Web.UI.WebControls.Label ItemsTotal;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label InvalidDiscountsTotal;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.Label OrderTotal;
		protected Mediachase.Commerce.Manager.Apps.Common.Design.BlockHeaderLight bhl;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox tbComments;
		protected Mediachase.Commerce.Manager.Apps.Common.Design.BlockHeaderLight InvalidDiscountsBlockHeader;
		protected System.Web.UI.WebControls.PlaceHolder NoInvalidatedDiscounts;
		protected System.Web.UI.WebControls.Repeater rptInvalidDiscounts;
		protected Mediachase.BusinessFoundation.IMButton btnSave;
		protected Mediachase.BusinessFoundation.IMButton btnCancel;

		/// <summary>
		/// Purchase order id taken from the "id" query string.
		/// </summary>
		public int OrderGroupId { get { return ManagementHelper.GetIntFromQueryString("id"); } }

		/// <summary>
		/// Kept in HttpContext.Items, so it lives only for the current request. The getter unboxes
		/// without a null check, so Page_Load must set it before anything reads it.
		/// </summary>
		public int ShipmentId
		{
			get
			{
				return (int)HttpContext.Current.Items["ShipmentId"];
			}
			set
			{
				HttpContext.Current.Items["ShipmentId"] = value;
			}
		}

		/// <summary>
		/// ViewState wins over the query string, and 0 is the default when neither holds a value.
		/// The setter also copies the id into HttpContext.Items for other code in the same request.
		/// </summary>
		public int ReturnOrderFormId
		{
			get
			{
				object returnOrderFormId = ViewState["ReturnOrderFormId"];
				if (returnOrderFormId == null)
				{
					returnOrderFormId = ManagementHelper.GetIntFromQueryString("ReturnOrderFormId", 0);
				}

				return (int)returnOrderFormId;
			}
			set
			{
				ViewState["ReturnOrderFormId"] = value;
				HttpContext.Current.Items["ReturnOrderFormId"] = value;
			}
		}

		protected IPurchaseOrder CurrentOrder
		{
			get { return OrderHelper.GetPurchaseOrderById(OrderGroupId); }
		}

		/// <summary>
		/// Returns null when no return form has the current id, and throws if more than one form
		/// shares it.
		/// </summary>
		protected IReturnOrderForm CurrentReturnOrderForm
		{
			get 
			{ 
				return CurrentOrder.ReturnForms.SingleOrDefault(x => x.OrderFormId == ReturnOrderFormId);
			}
		}

		/// <summary>
		/// Recorded only on first load and read back from ViewState on postback. True means the
		/// order was already in edit mode before this dialog opened, so Cancel must not release
		/// that lock.
		/// </summary>
		protected bool PreviousIsLocked
		{
			get { return (bool)ViewState["PreviousIsLocked"]; }
			set { ViewState["PreviousIsLocked"] = value; }
		}

		/// <summary>
		/// Defaults to true when nothing is stored. Page_Load sets it to false only when opened
		/// without a ReturnOrderFormId, which marks the form as newly created.
		/// </summary>
		protected bool IsEditMode
		{
			get
			{
				var isEditMode = true;
				if (ViewState["IsEditMode"] != null)
				{
					isEditMode = (bool)ViewState["IsEditMode"];
				}
				return isEditMode;
			}

			set { ViewState["IsEditMode"] = value; }
		}

		protected string ReturnCommand
		{
			get { return Request.QueryString["ReturnCommand"] ?? String.Empty; }
		}

		protected string GridViewId
		{
			get
			{
				return ManagementHelper.GetValueFromQueryString("GridViewId", string.Empty);
			}
		}

		/// <summary>
		/// Loads the dialog, takes the edit lock and prepares the return form on first load, then
		/// binds the data.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Emits a stylesheet link under the key "ordercss"; ASP.NET registers a given type and
			// key pair only once per page.
			Page.ClientScript.RegisterClientScriptBlock(GetType(), "ordercss", String.Format("<link type=\"text/css\" rel=\"stylesheet\" href=\"{0}\" />", CommerceHelper.GetAbsolutePath("~/Apps/Shell/Styles/css/order.css")));
			lblErrorInfo.Text = String.Empty;

			// On postback this is the form found by the ReturnOrderFormId kept in ViewState. First
			// load may replace it below.
			var returnForm = CurrentReturnOrderForm;
			if (!IsPostBack)
			{
				var principal = PrincipalInfo.CurrentPrincipal;
				var userId = principal.GetContactId();
				Guid? editUser;
				// Checks the lock first and switches to edit mode only when there is no lock.
				// PreviousIsLocked then tells Cancel whether this dialog owns the lock. The
				// editing user returned here is not used.
				PreviousIsLocked = OrderHelper.IsPurchaseOrderInEditMode(CurrentOrder.OrderLink.OrderGroupId, out editUser);
				if (!PreviousIsLocked)
				{
					OrderHelper.SwitchPurchaseOrderToEditMode(CurrentOrder, userId);
				}

				// An id of 0 means a new return is being created rather than an existing one
				// edited.
				if (ReturnOrderFormId == 0)
				{
					IsEditMode = false;

					// A form with a non-positive id and the "#UnsavedReturnForm#" comment was
					// created earlier by this dialog but not yet saved. Reusing it avoids adding a
					// second placeholder.
					var tempReturnForm = CurrentOrder.ReturnForms.SingleOrDefault(f => f.OrderFormId <= 0 && f.ReturnComment == "#UnsavedReturnForm#");
					if (tempReturnForm != null)
					{
						returnForm = tempReturnForm;
					}
					else
					{
						returnForm = _purchaseOrderFactory.Service.CreateReturnOrderForm(CurrentOrder);
						// The sentinel comment marks the form as unsaved; BindData shows it as an
						// empty comment box, and Save overwrites it.
						returnForm.ReturnComment = "#UnsavedReturnForm#";
                        CurrentOrder.ReturnForms.Add(returnForm);

						// The new form has no return line items yet, so the origin shipment comes
						// from the ShipmentId query value or falls back to the order's first
						// shipment.
						var shipment = GetOriginShipment(CurrentOrder, returnForm);
						if (shipment != null)
						{
							var returnShipment = _purchaseOrderFactory.Service.CreateReturnShipment(shipment);
							returnForm.Shipments.Add(returnShipment);
						}
					}
				}
			}

			// ShipmentId is -1 when no origin shipment can be found.
			ShipmentId = GetOriginShipment(CurrentOrder, returnForm)?.ShipmentId ?? -1;
			// Stores the working form's id (non-positive for a placeholder) so postbacks locate
			// the same form through ViewState.
			ReturnOrderFormId = returnForm.OrderFormId;
			BindData(false);
			// The comment box is reset only on first load; on postback it keeps what the user
			// typed.
			LoadDataAndDataBind(MyListView.CurrentListView.SortExpression, !IsPostBack);
			BindButtons();
			CommandManager.GetCurrent(Page).AddCommand("", "", "OrderCreateReturnForm", "cmdOrderReturnLineItemGridEdit");

			bhl.AddText(UtilHelper.GetResFileString("{SharedStrings:Additional_Information}"));
			BlockHeaderLight1.AddText(UtilHelper.GetResFileString("{SharedStrings:Total_Information}"));
			InvalidDiscountsBlockHeader.AddText("Invalidated Discounts");
		}

		/// <summary>
		/// Binds the return form's line items to the grid, keyed by LineItemId, then recalculates
		/// the totals. needRebindAll also refreshes the comment box from the form.
		/// </summary>
		private void LoadDataAndDataBind(string sortExpression, bool needRebindAll)
		{
			if (needRebindAll)
			{
				BindData(needRebindAll);
			}

			MyListView.DataSource = GetDataSource();
			MyListView.CurrentListView.PrimaryKeyId = CalretecListView.MakePrimaryKeyIdString(new string[] { "LineItemId" });
			MyListView.DataBind();

			CalculateReturnTotal();
		}

		/// <summary>
		/// Handlers and the list view's app and view ids are set during Init, before base.OnInit
		/// and before any Load, so the grid is configured before it binds.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			MyListView.CurrentListView.PagePropertiesChanged += new EventHandler(CurrentListView_PagePropertiesChanged);
			MyListView.CurrentListView.Sorting += new EventHandler<ListViewSortEventArgs>(CurrentListView_Sorting);
			Page.LoadComplete += new EventHandler(Page_LoadComplete);

			MyListView.AppId = ManagementHelper.GetAppIdFromQueryString();
			MyListView.ViewId = GridViewId;

			base.OnInit(e);
		}

		protected void CurrentListView_Sorting(object sender, ListViewSortEventArgs e)
		{
		}

		/// <summary>
		/// Paging rebinds the grid and totals but leaves the comment box alone.
		/// </summary>
		protected void CurrentListView_PagePropertiesChanged(object sender, System.EventArgs e)
		{
			LoadDataAndDataBind(MyListView.CurrentListView.SortExpression, false);
		}

		/// <summary>
		/// Rebinds everything and refreshes both update panels when CHelper requests a rebind on
		/// postback, or when the posted event target is the command manager (exact, case-sensitive
		/// match), for example after a grid edit command.
		/// </summary>
		protected void Page_LoadComplete(object sender, EventArgs e)
		{
			if ((IsPostBack && CHelper.NeedToDataBind()) || string.Compare(Request.Form["__EVENTTARGET"], CommandManager.GetCurrent(Page).ID, false) == 0)
			{
				LoadDataAndDataBind(MyListView.CurrentListView.SortExpression, true);
				MyListView.MainUpdatePanel.Update();
				DialogContentPanel.Update();
			}
		}

		private void BindButtons()
		{
			// Save stays disabled until the return form exists and holds at least one return line
			// item.
			btnSave.Disabled = CurrentReturnOrderForm == null || !CurrentReturnOrderForm.GetAllReturnLineItems().Any();

			btnSave.CustomImage = Page.ResolveUrl("~/Apps/MetaDataBase/images/ok-button.gif");
			btnCancel.CustomImage = Page.ResolveUrl("~/Apps/MetaDataBase/images/cancel-button.gif");
		}

		private void BindData(bool needRebindAll)
		{
			if (CurrentReturnOrderForm != null)
			{
				if (needRebindAll)
				{
					// The sentinel comment is shown as an empty box rather than exposed to the
					// user.
					tbComments.Text = CurrentReturnOrderForm.ReturnComment == "#UnsavedReturnForm#" ? string.Empty : CurrentReturnOrderForm.ReturnComment;
				}
			}
		}

		private ICollection<LineItem> GetDataSource()
		{
			// Returns null when the form is not an OrderForm. ToArray gives the grid a snapshot of
			// the line items.
			var returnForm = CurrentReturnOrderForm as OrderForm;
			return returnForm?.LineItems.ToArray();
		}

		/// <summary>
		/// Handles the ServerClick event of the btnCancel control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void btnCancel_ServerClick(object sender, System.EventArgs e)
		{
			// Leaves edit mode only if this dialog put the order there.
			if (!PreviousIsLocked)
			{
				OrderHelper.ExitPurchaseOrderFromEditMode(CurrentOrder.OrderLink.OrderGroupId);
			}

			// A new, unsaved return form is removed from the order's return forms; an existing
			// form being edited is kept.
			if (!IsEditMode && CurrentReturnOrderForm != null)
			{
                CurrentOrder.ReturnForms.Remove(CurrentReturnOrderForm);
			}

			// Close
			CloseDialog();
		}

		/// <summary>
		/// Handles the ServerClick event of the btnSave control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void btnSave_ServerClick(object sender, EventArgs e)
		{
			// Stops without changes when page validation fails.
			Page.Validate();
			if (!Page.IsValid)
				return;

			var principal = PrincipalInfo.CurrentPrincipal;
			var userId = principal.GetContactId();

			if (CurrentReturnOrderForm != null)
			{
				// Overwrites the sentinel with the user's comment, which marks the form as a real
				// return.
				CurrentReturnOrderForm.ReturnComment = tbComments.Text;
			}

			var po = CurrentOrder as PurchaseOrder;
			// The recalculation workflow runs only for orders whose concrete type is PurchaseOrder
			// and whose status is not "Completed".
			if (po != null && po.Status != "Completed")
			{
				OrderGroupWorkflowManager.RunWorkflow(po, "RecalculatePurchaseOrderWorkflow");
			}

			CloseDialog();
		}

		private void CloseDialog()
		{
			string retCommand = String.Empty;
			if (!String.IsNullOrEmpty(ReturnCommand))
			{
				// The return command from the query string is parsed into CommandParameters before
				// it is passed to the close script; otherwise an empty string is passed.
				retCommand = new CommandParameters(ReturnCommand).ToString();
			}

			CommandHandler.RegisterCloseOpenedFrameScript(Page, retCommand, true);
		}

		private void CalculateReturnTotal()
		{
			// Promotions are invalidated first so that the return form's Promotions list holds the
			// discounts lost by this return before it is shown.
			_returnOrderService.Service.InvalidatePromotions(CurrentOrder, CurrentReturnOrderForm);
			var invalidDiscounts = CurrentReturnOrderForm.Promotions;
			NoInvalidatedDiscounts.Visible = invalidDiscounts.Count <= 0;
			rptInvalidDiscounts.DataSource = invalidDiscounts;
			rptInvalidDiscounts.DataBind();

			var currency = CurrentOrder.Currency;
			IMarket orderMarket = _marketService.Service.GetMarket(CurrentOrder.MarketId);
			// Totals come from the return form calculator using the order's market and currency.
			OrderFormTotals totals = _returnOrderFormCalculator.Service.GetReturnOrderFormTotals(CurrentReturnOrderForm, orderMarket, currency);
			decimal returnTotal = default(decimal);

			var returnForm = CurrentReturnOrderForm as OrderForm;
			if (returnForm != null)
			{
				// Shipping is forced to zero on the return form, while the discount and total come
				// from the calculator.
				returnForm.ShippingTotal = decimal.Zero;
				returnForm.DiscountAmount = (decimal)totals.DiscountTotal;
				returnForm.Total = (decimal)totals.Total;
			}

			// The items total is the sum of PlacedPrice times ReturnQuantity, for example 10.00 ×
			// 3 + 5.50 × 2 = 41.00.
			foreach (var returnItem in CurrentReturnOrderForm.GetAllReturnLineItems())
			{
				returnTotal += returnItem.PlacedPrice * returnItem.ReturnQuantity;
			}

			ItemsTotal.Text = new Money(returnTotal, currency).ToString();
			// The invalidated discount total is shown negated.
			InvalidDiscountsTotal.Text = totals.DiscountTotal.Negate().ToString();
			OrderTotal.Text = totals.Total.ToString();
		}

		/// <summary>
		/// An explicit ShipmentId in the query string wins. Otherwise, a form without return items
		/// falls back to the first shipment. If the form has items, the result is the first
		/// shipment holding a line item whose id equals some return item's OriginalLineItemId
		/// (return item with original id 42 → the shipment containing line item 42), or null if
		/// none matches.
		/// </summary>
		private IShipment GetOriginShipment(IPurchaseOrder purchaseOrder, IReturnOrderForm returnForm)
		{
			var shipmentId = ManagementHelper.GetIntFromQueryString("ShipmentId", -1);
			if (shipmentId == -1)
			{
				var returnLineItems = returnForm.GetAllReturnLineItems();
				if (!returnLineItems.Any())
				{
					return purchaseOrder.GetFirstShipment();
				}

				return purchaseOrder.Forms.SelectMany(f => f.Shipments)
					.FirstOrDefault(s => returnLineItems.Any(rl => s.LineItems.Any(l => l.LineItemId == rl.OriginalLineItemId.Value)));
			}

			return purchaseOrder.Forms.SelectMany(f => f.Shipments).FirstOrDefault(s => s.ShipmentId == shipmentId);
		}
	}
}
