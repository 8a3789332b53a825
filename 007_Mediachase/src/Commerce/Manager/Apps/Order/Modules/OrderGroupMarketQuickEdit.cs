/*
 * Dialog for changing the market of the order group supplied by the base control. First load fills
 * a drop-down with all markets and selects the current one. Save applies the chosen market's id,
 * name and tax flag, and switches to the market's default currency when the current currency is
 * not supported. Both values are mirrored in session. For groups of type PurchaseOrder, changes
 * apply only when the current user holds or takes the edit lock, and nothing is recalculated or
 * saved here. Other groups get prices refreshed, promotions cleared, validation run and a save.
 * The dialog then closes, passing an optional return command.
 */
namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	using System;
	using System.Linq;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	using Mediachase.BusinessFoundation;
	using Mediachase.Commerce.Manager.Apps_Code.Order;
	using Mediachase.Commerce.Manager.Core;
	using Mediachase.Commerce.Markets;
	using Mediachase.Commerce.Orders;
	using Mediachase.Commerce.Shared;
	using Mediachase.Web.Console.Common;
	using Mediachase.Web.Console.Interfaces;
	using EPiServer.Security;
	using Mediachase.Commerce.Security;
	using EPiServer.ServiceLocation;
	using System.Web;
	using EPiServer.Commerce.Order;
	using Mediachase.Commerce.Orders.Managers;

	/// <summary>
	///		Summary description for OrderGroupMarketQuickEdit.
	/// </summary>
	public class OrderGroupMarketQuickEdit : CartBaseUserControl
	{
		/// <summary>
		/// Market service handle, resolved through Service when used.
		/// </summary>
		private Injected<IMarketService> _marketService;
		/// <summary>
		/// Captured at the end of each Page_Load so the Save handler, which runs after Load, works
		/// on the same instance.
		/// </summary>
		private IOrderGroup _currentOrderGroup;

		protected System.Web.UI.WebControls.Label lblErrorInfo;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.DropDownList ddOrderMarketList;
		protected Mediachase.BusinessFoundation.IMButton btnSave;
		protected Mediachase.BusinessFoundation.IMButton btnCancel;

		#region Page Events
		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			lblErrorInfo.Text = string.Empty;
			// The market list is bound only on first load, so rebinding does not overwrite the
			// selection posted back by the user.
			if (!Page.IsPostBack)
			{
				BindData();
			}

			BindButtons();

			_currentOrderGroup = CurrentOrderGroup;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Binds the buttons.
		/// </summary>
		private void BindButtons()
		{
			btnSave.Text = this.GetGlobalResourceObject("Common", "btnOK").ToString();
			btnSave.CustomImage = Page.ResolveUrl("~/Apps/MetaDataBase/images/ok-button.gif");
			btnCancel.Text = this.GetGlobalResourceObject("Common", "btnCancel").ToString();
			btnCancel.CustomImage = Page.ResolveUrl("~/Apps/MetaDataBase/images/cancel-button.gif");
			// Cancel gets a client-side script that closes the dialog.
			btnCancel.Attributes.Add("onclick", CommandHandler.GetCloseOpenedFrameScript(Page, String.Empty, false, true));
		}

		/// <summary>
		/// Binds the data.
		/// </summary>
		private void BindData()
		{
            ddOrderMarketList.DataSource = _marketService.Service.GetAllMarkets();
			ddOrderMarketList.DataBind();

			if (CurrentOrderGroup != null)
			{
				// Selects the order's current market by id, ignoring case.
				ManagementHelper.SelectListItem(ddOrderMarketList, CurrentOrderGroup.MarketId.Value, StringComparer.OrdinalIgnoreCase);
			}
		}
		#endregion

		#region Event Handlers
		#region Form Events
		/// <summary>
		/// Handles the ServerClick event of the btnSave control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void btnSave_ServerClick(object sender, System.EventArgs e)
		{
			Page.Validate();
			if (!Page.IsValid)
				return;

			bool needToSave = true;
			bool needToProcess = true;
			if (_currentOrderGroup is Mediachase.Commerce.Orders.PurchaseOrder)
			{
				Guid userId = PrincipalInfo.CurrentPrincipal.GetContactId();

				Guid? editUser;
				// An order group id of 0 treats the current user as the editor.
				if (OrderGroupId == 0)
				{
					editUser = userId;
				}
				else if (!OrderHelper.IsPurchaseOrderInEditMode(OrderGroupId, out editUser))
				{
					// If not in edit mode, put it to edit mode
					OrderHelper.SwitchPurchaseOrderToEditMode((Mediachase.Commerce.Orders.PurchaseOrder)_currentOrderGroup, userId);
					editUser = userId;
				}

				// Changes apply only when the current user is the editor. If another user holds
				// the lock, nothing changes, but the dialog still closes.
				needToSave = (userId == editUser);
				// Purchase orders never enter the recalculation and save block below.
				needToProcess = false;	// try calculating only in cart
			}

			if (needToSave)
			{
				// Update market
				IMarket market = _marketService.Service.GetMarket(new MarketId(ddOrderMarketList.SelectedValue));
				_currentOrderGroup.MarketId = market.MarketId;
				_currentOrderGroup.MarketName = market.MarketName;
                _currentOrderGroup.PricesIncludeTax = market.PricesIncludeTax;

				// The session keeps the selected market, and the currency when it changes, for
				// later requests.
				HttpContext.Current.Session["SelectedMarketSessionKey"] = _currentOrderGroup.MarketId.Value;

				// For example, an order in USD moved to a market that does not list USD takes that
				// market's default currency.
				if (!market.Currencies.Contains(_currentOrderGroup.Currency))
				{
					_currentOrderGroup.Currency = market.DefaultCurrency;
					HttpContext.Current.Session["SelectedCurrencySessionKey"] = _currentOrderGroup.Currency;
				}
			}

			// Calculate
			if (needToProcess)
			{
				// Validation issues reported through the callback are ignored.
				_currentOrderGroup.UpdatePlacedPriceOrRemoveLineItems((lineItem, validationIssue) => { });

				foreach (var form in _currentOrderGroup.Forms)
				{
					// Promotion records on every form are cleared after the market change.
					form.Promotions.Clear();
				}

				// Serializable carts are validated through OrderHelper; other groups are cast to
				// OrderGroup and run the cart validate workflow.
				if (_currentOrderGroup is EPiServer.Commerce.Order.Internal.SerializableCart)
				{
					OrderHelper.ValidateLineItems(_currentOrderGroup);
				}
				else
				{
					OrderGroupWorkflowManager.RunWorkflow((OrderGroup)_currentOrderGroup, OrderGroupWorkflowManager.CartValidateWorkflowName);
				}

				OrderRepository.Service.Save(_currentOrderGroup);
			}

			string retCommand = String.Empty;
			// CommandName comes from the base control; when set, it is passed back to the opener
			// as command parameters on close.
			if (!String.IsNullOrEmpty(CommandName))
			{
				retCommand = new CommandParameters(CommandName).ToString();
			}

			CommandHandler.RegisterCloseOpenedFrameScript(Page, retCommand, true);
		}
		#endregion
		#endregion
	}
}
