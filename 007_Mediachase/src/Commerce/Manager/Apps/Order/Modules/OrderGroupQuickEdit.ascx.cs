/*
 * Code-behind for a quick-edit dialog that changes the currency of the current order group.
 * Page_Load copies CurrentOrderGroup into a field on every request. It fills the currency list
 * only on the first load, so the posted selection survives postback, and it sets the button labels
 * each time. On save, a purchase order gets the new currency only if the current user holds its
 * edit lock. Any other order group also has its prices, promotions and validation redone and is
 * saved. The dialog then closes through a registered script.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using EPiServer;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	/// <summary>
	/// Represents code-behind for OrderGroupQuickEdit Module
	/// </summary>
	public partial class OrderGroupQuickEdit : CartBaseUserControl
	{
		private Injected<IMarketService> _marketService;
		/// <summary>
		/// Filled by Page_Load, so the save handler depends on Page_Load having run earlier in the
		/// same request.
		/// </summary>
		private IOrderGroup _currentOrderGroup = null;

		#region --- Event Handling ---
		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, EventArgs e)
		{
			lblErrorInfo.Text = string.Empty;
			this._currentOrderGroup = CurrentOrderGroup;

			if (!this.IsPostBack)
			{
				BindData();
			}
			BindButtons();
		}
		#endregion

        private void BindButtons()
        {
            btnSave.Text = GetGlobalResourceObject("Common", "btnOK").ToString();
            btnSave.CustomImage = this.Page.ResolveUrl("~/Apps/MetaDataBase/images/ok-button.gif");

            btnCancel.Text = GetGlobalResourceObject("Common", "btnCancel").ToString();
            btnCancel.CustomImage = this.Page.ResolveUrl("~/Apps/MetaDataBase/images/cancel-button.gif");
            btnCancel.Attributes.Add("onclick", CommandHandler.GetCloseOpenedFrameScript(this.Page, string.Empty, false, true));
        }

		private void BindData()
		{
			IMarket market = null;
			// The market comes from the order group, or else from the session's selected market;
			// with neither, every currency is offered.
			if (_currentOrderGroup != null && _currentOrderGroup.MarketId != (string)null)
			{
				market = _marketService.Service.GetMarket(_currentOrderGroup.MarketId);
			}
			else if (Session["SelectedMarketSessionKey"] != null)
			{
				market = _marketService.Service.GetMarket(new MarketId(Session["SelectedMarketSessionKey"].ToString()));
			}
			var currency = CatalogContext.Current.GetCurrencyDto();

			if (market == null)
			{
				ddOrderCurrencyList.DataSource = currency;
			}
			else
			{
				var availableCurrencies = market.Currencies.Select(c => c.CurrencyCode);
				// For a market with currencies USD and EUR, only those two rows of the currency
				// table are bound.
				ddOrderCurrencyList.DataSource = currency.Currency.ToList().Where(c => availableCurrencies.Contains(c.CurrencyCode));
			}
			ddOrderCurrencyList.DataBind();

			// Preselects the order's own currency, ignoring letter case.
			if (CurrentOrderGroup != null)
				ManagementHelper.SelectListItem(ddOrderCurrencyList, CurrentOrderGroup.Currency, StringComparer.OrdinalIgnoreCase);            
		}

		/// <summary>
		/// Void OK_Click handler
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void btnSave_ServerClick(object sender, EventArgs e)
		{			
			// validate current data
			Page.Validate();
			if (!Page.IsValid)
				return;

			// OrderGroup internal update
			bool canSave = true;
			bool recalc = true;
			if (_currentOrderGroup is PurchaseOrder)
			{
				Guid currentUserId = PrincipalInfo.CurrentPrincipal.GetContactId();
				Guid? userEditingPO = null;
				// A purchase order with id 0 is treated as locked by the current user.
				if (OrderGroupId == 0)
				{
					userEditingPO = currentUserId;
				}
				else if (!OrderHelper.IsPurchaseOrderInEditMode(OrderGroupId, out userEditingPO))
				{
					// When nobody is editing, the current user takes the lock; otherwise
					// userEditingPO holds the other editor and canSave becomes false.
					OrderHelper.SwitchPurchaseOrderToEditMode(_currentOrderGroup as PurchaseOrder, currentUserId);
					userEditingPO = currentUserId;
				}

				canSave = currentUserId == userEditingPO;
				// Purchase orders skip repricing and are not saved by this handler.
				recalc = false;
			}
			
			if (canSave)
			{
				_currentOrderGroup.Currency = new Currency(ddOrderCurrencyList.SelectedValue);
				Session["SelectedCurrencySessionKey"] = _currentOrderGroup.Currency;
			}			

			if (recalc)
			{
				// Clear placed price, warnings and promotions.
				_currentOrderGroup.UpdatePlacedPriceOrRemoveLineItems((lineItem, validationIssue) => { });
				foreach (IOrderForm form in _currentOrderGroup.Forms)
				{
					form.Promotions.Clear();
				}

				// A SerializableCart is validated through OrderHelper, while other groups run the
				// CartValidate workflow, which needs the cast to OrderGroup.
				if (_currentOrderGroup is SerializableCart)
				{
					OrderHelper.ValidateLineItems(_currentOrderGroup);
				}
				else
				{
					// recalculate the order form and order group
					OrderGroupWorkflowManager.RunWorkflow((OrderGroup)_currentOrderGroup, "CartValidate");
				}

				// save changes to database
				OrderRepository.Service.Save(_currentOrderGroup);
			}

			// Close window and refresh PO grid by execution of command
			string eventArg = string.Empty;
			// With no command name, the frame closes with an empty event argument.
			if (!string.IsNullOrEmpty(CommandName))
				eventArg = new CommandParameters(CommandName).ToString();

			CommandHandler.RegisterCloseOpenedFrameScript(this.Page, eventArg, true);
		}
	}
}
