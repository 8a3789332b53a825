/*
 * Backs a popup editor for one line item in a cart, purchase order or payment plan, chosen by
 * query string and container ids. On the first request it fills the form from the line item, its
 * manual discount and a fresh price lookup. Later requests keep user input and only rebind the
 * buttons and meta-field tab. Saving locks non-cart orders for the current user, writes price,
 * quantity, manual discount and meta-fields, then validates or runs the prepare workflow. Finally
 * it closes the frame and returns the line item id to the caller. The list price is kept in view
 * state so that a price looked up on one request is still there when Save runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EPiServer;
using EPiServer.Commerce.Marketing;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.Commerce.Storage;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.Logging;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Core.MetaData;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Storage;
using Mediachase.Commerce.Website;
using Mediachase.Ibn.Web.UI;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
    public class OrderLineItemEdit : CartBaseUserControl, Mediachase.Web.Console.Interfaces.IFrameFormControl
    {
        /// <summary>
        /// Set from CurrentOrderGroup at the start of every Page_Load; every other member reads the
        /// order through this field, so nothing may use it before Page_Load runs.
        /// </summary>
        private IOrderGroup _currentOrderGroup;
        private decimal _currentListPrice
        {
            // Kept in view state so a price found on the first load or on a quantity change
            // survives until Save; reads 0 when nothing was stored, for example when no price was
            // found.
            get { return ViewState["CurrentListPrice"] as decimal? ?? 0; }
            set { ViewState["CurrentListPrice"] = value; }
        }

        protected Label lblErrorInfo;
        protected Label Label7;
        protected Label CodeLabel;
        protected Label Label1;
        protected Label DisplayNameLabel;
        protected Label Label3;
        protected Label ListPrice;
        protected Label LabelPlacedPrice;
        protected TextBox PlacedPrice;
        protected RequiredFieldValidator rfvPlacedPrice;
        protected RangeValidator rvPlacedPrice;
        protected Label Label4;
        protected HtmlTableCell DiscountDescrCell;
        protected TextBox DiscountDescription;
        protected TextBox DiscountAmount;
        protected DropDownList DiscountAmountType;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected CustomValidator DiscountAmountValidator;
        protected HtmlTableRow DiscountDescrRow;
        protected Label Label13;
        protected Label Label5;
        protected Label Label2;
        protected TextBox Quantity;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected RangeValidator RangeValidator3;
        protected HtmlTableRow chargeForShipmentRow;
        protected CheckBox chkboxChargeForShipmentChange;
        protected Label lblChargeForShipment;
        protected EditTab MetaDataTab;
        protected IMButton btnSave;
        protected IMButton btnCancel;

        protected int LineItemId
        {
            // Also matched against LineItemId in the order to find CurrentLineItem, and used as
            // the meta-data object id.
            get { return ManagementHelper.GetIntFromQueryString("LineItemId"); }
        }

        protected IShipment CurrentShipment
        {
            get
            {
                // With no forms there is nothing to search, so the shipment is null.
                if (_currentOrderGroup == null || _currentOrderGroup.Forms.Any() == false)
                {
                    return null;
                }

                // Without a positive order id or a container id, the first shipment stands in;
                // otherwise the container id must match a shipment of the first form, or the
                // result is null.
                if (OrderGroupId <= 0 || ContainerId == 0)
                {
                    return _currentOrderGroup.GetFirstShipment();
                }

                return _currentOrderGroup.GetFirstForm().Shipments.FirstOrDefault(x => x.ShipmentId == ContainerId);
            }
        }

        protected ILineItem CurrentLineItem
        {
            // Searched again on every access across all forms and shipments, so reads after
            // UpdateLineItemQuantity see the new quantity; null when no line item has this id.
            get { return _currentOrderGroup.GetAllLineItems().FirstOrDefault(l => l.LineItemId == LineItemId); }
        }

        #region Page Events

        protected void Page_Load(object sender, EventArgs e)
        {
            lblErrorInfo.Text = string.Empty;
            // Must come first: CurrentShipment, CurrentLineItem and every bind step read this
            // field.
            _currentOrderGroup = CurrentOrderGroup;

            if (!IsPostBack)
            {
                // Only on the first request, so values typed by the user are not overwritten by
                // postback binding.
                BindData();

                // Without the discount permission the three discount inputs are shown but
                // disabled.
                var discountsPermission = PrincipalInfo.Current.IsPermitted(x => x.Order.Discount);
                DiscountAmount.Enabled = discountsPermission;
                DiscountAmountType.Enabled = discountsPermission;
                DiscountDescription.Enabled = discountsPermission;
            }

            // Buttons and the meta-field tab are rebuilt on every request because their state is
            // set in code and not kept across postbacks.
            BindButtons();
            BindMetaForm();
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            // Wired in Init so the handler is attached before postback data raises change events.
            Quantity.TextChanged += Quantity_TextChanged;
        }

        /// <summary>
        /// Handles the TextChanged event of the Quantity control. Updates the LineItem price.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Quantity_TextChanged(object sender, EventArgs e)
        {
            decimal quantity;
            // Text that does not parse leaves quantity at 0, and the price is then looked up for
            // zero units.
            decimal.TryParse(Quantity.Text, out quantity);
            // Looked up again at the new quantity, so the list price can change with the amount
            // ordered.
            Price price = OrderHelper.GetLineItemPrice(_currentOrderGroup.MarketId, _currentOrderGroup.Currency, CurrentLineItem.Code, quantity, _currentOrderGroup.CustomerId);

            // When no price is found the list and placed price fields keep their current values.
            if (price != null)
            {
                Money money = price.Money;
                _currentListPrice = money.Amount;
                ListPrice.Text = money.ToString();
                // Written with two decimals so Save and the validators can parse it back.
                PlacedPrice.Text = money.Amount.ToString("F2");
            }
        }

        #endregion

        #region Manage buttons

        // OK
        /// <summary>
        /// Handles the ServerClick event of the btnSave control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void btnSave_ServerClick(object sender, EventArgs e)
        {
            // Trigger validation
            Page.Validate();

            // IF Validation is good...
            if (!Page.IsValid)
                return;

            // Only stored orders outside the cart view take part in edit locking; carts skip it.
            if (OrderGroupId > 0 && !string.IsNullOrEmpty(CommandViewName) && !CommandViewName.Equals("ShoppingCart-ObjectView"))
            {
                Guid currentUserId = PrincipalInfo.CurrentPrincipal.GetContactId();
                Guid? editOwnerId;

                // When nobody holds the edit lock, the current user takes it through the payment
                // plan or purchase order helper, depending on the view.
                if (!OrderHelper.IsPurchaseOrderInEditMode(this.OrderGroupId, out editOwnerId))
                {
                    if (!string.IsNullOrEmpty(CommandViewName) && CommandViewName.Equals("PaymentPlan-ObjectView"))
                        OrderHelper.SwitchPaymentPlanToEditMode(this._currentOrderGroup as PaymentPlan, currentUserId);
                    else
                        OrderHelper.SwitchPurchaseOrderToEditMode(this._currentOrderGroup as PurchaseOrder, currentUserId);

                    // Marks the current user as owner so the check below passes after a fresh
                    // lock.
                    editOwnerId = currentUserId;
                }
                //One is trying to enter the add new payment page when order is in edit mode.
                //Even though different data may be allowed to edit, basically when system is in edit mode, no other users can change it.
                //So added logic below
                if (currentUserId != editOwnerId)
                    throw new Exception("Order is locked by another user");
            }
            try
            {
                decimal newQuantity = 0;
                // Read before the quantity update so the old entry discount can be rescaled to the
                // new quantity.
                decimal existingQuantity = CurrentLineItem.Quantity;
                decimal existingEntryDiscountAmount = CurrentLineItem.GetEntryDiscountValue();
                decimal.TryParse(Quantity.Text, out newQuantity);

                /// Update price.
                decimal placedPrice = decimal.Parse(this.PlacedPrice.Text);
                CurrentLineItem.PlacedPrice = placedPrice;

                // After this call CurrentLineItem reports the new quantity, which every later step
                // uses.
                _currentOrderGroup.UpdateLineItemQuantity(this.CurrentShipment, this.CurrentLineItem, newQuantity);

                /// Add discount.
                decimal extendedPrice = CurrentLineItem.Quantity * CurrentLineItem.PlacedPrice;
                decimal discountValue = Convert.ToDecimal(DiscountAmount.Text);
                // Type "1" is a percentage and any other type a fixed amount per unit.
                bool isPercentage = DiscountAmountType.SelectedValue == "1";

                decimal totalDiscountAmountToAddedOnEntry = 0;

                /// Delete discount.
                IOrderForm orderForm = _currentOrderGroup.GetFirstForm();
                // The manual discount already on the form for this code, or null if there is none.
                EPiServer.Commerce.Marketing.PromotionInformation promotionInformation = OrderHelper.GetManualDiscount(orderForm, CurrentLineItem.Code);
                decimal promoPerQty = 0;
                if (promotionInformation != null)
                {
                    promoPerQty = promotionInformation.Entries.FirstOrDefault(entry => entry.EntryCode == CurrentLineItem.Code).SavedAmount;
                    // Strips the manual part so only other entry discounts remain to be rescaled.
                    existingEntryDiscountAmount -= promoPerQty;
                }

                // Scales the remaining entry discount by quantity. Example: entry discount 30 with
                // a manual part of 10 leaves 20, and going from 2 to 4 units gives 20 / 2 * 4 =
                // 40. An existing quantity of zero throws a divide-by-zero error, which the catch
                // below reports.
                decimal discountPerQty = existingEntryDiscountAmount / existingQuantity * CurrentLineItem.Quantity;

                if (discountValue != decimal.Zero)
                {
                    // Example: 10 percent of an extended price of 2 × 50 = 100 gives 10; a fixed 5
                    // per unit on 2 units also gives 10.
                    totalDiscountAmountToAddedOnEntry = isPercentage
                                             ? (discountValue * 0.01M) * extendedPrice
                                             : discountValue * CurrentLineItem.Quantity;

                    string discountName = OrderHelper.CreateBackEndDiscountName(
                            this.DiscountDescription.Text,
                            this.DiscountAmountType.SelectedValue);

                    // A new manual discount is added when none exists; otherwise the existing
                    // entry is updated in place with the new amount and name.
                    if (promotionInformation == null)
                    {
                        OrderHelper.AddManualDiscounts(
                            orderForm,
                            CurrentLineItem.Code,
                            totalDiscountAmountToAddedOnEntry,
                            discountName);
                    }
                    else
                    {
                        // Removes the prefix from the name before it is stored on the existing
                        // promotion.
                        discountName = OrderHelper.RemoveDiscountPrefix(discountName);
                        promotionInformation.Entries.FirstOrDefault(entry => entry.EntryCode == CurrentLineItem.Code).SavedAmount = totalDiscountAmountToAddedOnEntry;
                        promotionInformation.Name = discountName;
                        promotionInformation.Description = discountName;
                    }
                }
                else if (promotionInformation != null)
                {
                    // A zero discount value removes any existing manual discount for this item.
                    orderForm.Promotions.Remove(promotionInformation);
                }

                // The entry discount becomes the rescaled non-manual part plus the new manual
                // total. Example from above: 40 + 10 = 50.
                CurrentLineItem.SetEntryDiscountValue(discountPerQty + totalDiscountAmountToAddedOnEntry);

                // Looks up the same line item in the first form of the order group, when it is
                // that type, so it gets the same prices and meta-fields.
                LineItem lineItem = (_currentOrderGroup as OrderGroup)?.OrderForms[0].LineItems.FindItem(this.CurrentLineItem.LineItemId);

                if (lineItem != null)
                {
                    // Per-unit discount taken from the old quantity, before it is rescaled to the
                    // new one.
                    decimal lineItemEntryDiscountPerQty = lineItem.GetEntryDiscountValue() / existingQuantity;
                    lineItem.PlacedPrice = placedPrice;
                    lineItem.ListPrice = _currentListPrice;
                    // Entry discount is copied only when a manual discount was applied and this
                    // object differs from CurrentLineItem, so the same item is not updated twice.
                    if (totalDiscountAmountToAddedOnEntry != decimal.Zero && !ReferenceEquals(lineItem, CurrentLineItem))
                    {
                        lineItem.SetEntryDiscountValue(lineItemEntryDiscountPerQty * CurrentLineItem.Quantity + totalDiscountAmountToAddedOnEntry);
                    }
                }

                var edd = new ListDictionary();
                this.MetaDataTab.MDContext = OrderContext.MetaDataContext;
                // Collects the meta-field values entered in the tab into the dictionary.
                this.MetaDataTab.SaveChanges(edd);

                // process saving meta-fields
                if (edd.Contains("MetaObjectSerialized"))
                {
                    var mos = (MetaObjectSerialized)edd["MetaObjectSerialized"];
                    // Only values for the first configured language are copied, onto both line
                    // item objects.
                    foreach (DictionaryEntry prop in mos.GetValues(this.MetaDataTab.Languages[0]))
                    {
                        CurrentLineItem.Properties[prop.Key.ToString()] = prop.Value;
                        if (lineItem != null)
                        {
                            ((IExtendedProperties)lineItem).Properties[prop.Key.ToString()] = prop.Value;
                        }
                    }
                }

                var isShoppingCart = !string.IsNullOrEmpty(CommandViewName) && CommandViewName.Equals("ShoppingCart-ObjectView");
                // Serialized carts are validated in place; everything else runs the cart prepare
                // workflow and reports its warnings.
                if (isShoppingCart && FeatureSwitch.Service.IsSerializedCartsEnabled())
                {
                    OrderHelper.ValidateLineItems(_currentOrderGroup);
                    this.MetaDataTab.SaveExtendedProperties(CurrentLineItem);
                }
                else
                {
                    IEnumerable<string> warnings = OrderGroupWorkflowManager.GetWarningsFromWorkflowResult(OrderGroupWorkflowManager.RunWorkflow((OrderGroup)_currentOrderGroup, OrderGroupWorkflowManager.CartPrepareWorkflowName, false));

                    // If there are messages, show them in a status bar.
                    if (warnings.Any())
                    {
                        CommandHandlerHelper.ShowStatusMessage(String.Join("<br/>", warnings), CommandManager.GetCurrent(this.Page));
                    }
                }

                if (isShoppingCart)
                {
                    // Only carts are saved here.
                    OrderRepository.Service.Save(_currentOrderGroup);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the save steps is logged and shown as an alert, and the popup
                // stays open.
                LogManager.GetLogger(this.GetType()).Error(ex.Message, ex);

                string msg = ex.Message;
                // Escapes quotes and new lines so the message fits in the single-quoted script
                // string.
                msg = msg.Replace("'", "\\'").Replace(Environment.NewLine, "\\n");

                ClientScript.RegisterStartupScript(this.Page, this.GetType(), "__EditLineItemError", String.Format("alert('{0}{1}');", "Operation failed.\\nError: ", msg), true);
                return;
            }

            // Tell parent window that it needs to update dependent fields.
            CHelper.RequireDataBind();

            // Bind return result
            string clickResultBlock = string.Empty;
            // The caller gets the line item id back, falling back to the query string value when
            // the item is no longer found.
            if (!String.IsNullOrEmpty(CommandName))
            {
                CommandParameters prms = new CommandParameters(CommandName);
                prms.CommandArguments = new Dictionary<string, string>();
                prms.CommandArguments.Add("LineItemId", this.CurrentLineItem?.LineItemId.ToString() ?? LineItemId.ToString());

                clickResultBlock = prms.ToString();
            }

            // Close popup window.
            CommandHandler.RegisterCloseOpenedFrameScript(this.Page, clickResultBlock, true);
        }

        #endregion

        #region Data Bind

        private void BindData()
        {
            // Bind common data.
            SetFormFieldsValues(CurrentLineItem, CurrentShipment);
        }

        private void BindButtons()
        {
            // OK
            btnSave.Text = GetGlobalResourceObject("Common", "btnOK").ToString();
            // Button images and the cancel script are set on every request along with the text.
            btnSave.CustomImage = this.Page.ResolveUrl("~/Apps/MetaDataBase/images/ok-button.gif");

            // Cancel
            btnCancel.Text = GetGlobalResourceObject("Common", "btnCancel").ToString();
            btnCancel.CustomImage = this.Page.ResolveUrl("~/Apps/MetaDataBase/images/cancel-button.gif");
            // Cancel closes the frame on the client without a postback.
            btnCancel.Attributes.Add("onclick", CommandHandler.GetCloseOpenedFrameScript(this.Page, String.Empty, false, true));

            BindChargeForShipment();
        }


        private void BindChargeForShipment()
        {
            // The charge-for-shipment row is hidden for carts.
            var cartView = IsShoppingCart();
            chargeForShipmentRow.Visible = !cartView;
            if (!cartView && CurrentShipment is Shipment)
            {
                // The checkbox is disabled when the shipment skips shipping rate calculation; this
                // applies only to shipments of the concrete Shipment type.
                this.chkboxChargeForShipmentChange.Enabled = !CurrentShipment.ShouldSkipCalculatingShippingRate();
            }
        }

        private void BindMetaForm()
        {
            // A zero id leaves the tab's object id unset.
            if (this.LineItemId != 0)
            {
                this.MetaDataTab.ObjectId = this.LineItemId;
            }
            this.MetaDataTab.MetaClassId = OrderContext.Current.LineItemMetaClass.Id;
            // Only enabled language branches are listed, and Save reads values for the first one.
            this.MetaDataTab.Languages = ServiceLocator.Current.GetInstance<ILanguageBranchRepository>().ListEnabled().Select(b => b.Culture.Name).ToArray(); ;

            this.MetaDataTab.MDContext = OrderContext.MetaDataContext;
            // The tab binds to the live line item so its values show the current meta-fields.
            this.MetaDataTab.Item = CurrentLineItem;
            this.MetaDataTab.DataBind();
        }

        private void SetFormFieldsValues(ILineItem lineItem, IShipment shipment)
        {
            const string defaultNumberFormat = "#0.00";
            decimal quantity = CurrentLineItem.Quantity;
            // The manual discount on the first form for this code; without one the discount type
            // is derived from "1".
            EPiServer.Commerce.Marketing.PromotionInformation manualDiscount = OrderHelper.GetManualDiscount(_currentOrderGroup.GetFirstForm(), lineItem.Code);
            Currency currency = _currentOrderGroup.Currency;

            string discountDescription = manualDiscount == null ? string.Empty : manualDiscount.Description;
            string discountValueType = OrderHelper.GetDiscountValueType(manualDiscount == null ? "1" : manualDiscount.Name);
            decimal discountValuePerQty = 0;
            decimal discountPercentPerQty = 0;
            // Priced for the current quantity, so the list price shown matches any quantity-based
            // pricing.
            Price listPrice = OrderHelper.GetLineItemPrice(_currentOrderGroup.MarketId, currency, lineItem.Code, lineItem.Quantity, _currentOrderGroup.CustomerId);

            if (manualDiscount != null)
            {
                discountValuePerQty = manualDiscount.Entries.FirstOrDefault(e => e.EntryCode == lineItem.Code).SavedAmount;
            }

            // For type "2" the stored saving is divided by quantity to give a per-unit amount.
            // Example: a saving of 10 on 2 units shows 5.
            if (discountValueType == "2")
            {
                discountPercentPerQty = quantity > decimal.Zero ? discountValuePerQty / quantity : decimal.Zero;
            }
            else
            {
                // For other types the saving is shown as a percent of the price before discounts:
                // extended price plus order and entry discounts. Example: saving 10 with extended
                // 80, no order discount and entry discount 20 gives 10 * 100 / 100 = 10.
                decimal maximumDiscountableAmount = lineItem.GetExtendedPrice(currency).Amount +
                                                    lineItem.GetOrderDiscountValue() +
                                                    lineItem.GetEntryDiscountValue();

                // A zero or negative base shows 0 and avoids dividing by zero.
                discountPercentPerQty = maximumDiscountableAmount > decimal.Zero
                    ? discountValuePerQty * 100 / maximumDiscountableAmount
                    : decimal.Zero;
            }

            CodeLabel.Text = lineItem.Code;
            DisplayNameLabel.Text = lineItem.DisplayName;

            if (listPrice != null)
            {
                _currentListPrice = listPrice.Money.Amount;
                ListPrice.Text = listPrice.Money.ToString();
            }
            else
            {
                // With no price, the stored list price keeps its earlier value.
                ListPrice.Text = "Not available in " + this._currentOrderGroup.MarketName;
            }

            PlacedPrice.Text = lineItem.PlacedPrice.ToString(defaultNumberFormat);

            //Set custom unit price text box enable state
            PlacedPrice.Enabled = this.IsCustomUnitPriceEnabled();

            DiscountDescription.Text = OrderHelper.GetBackEndDiscountDescriptionPlain(discountDescription);
            // Wrapped in Money and formatted to two decimals.
            DiscountAmount.Text = new Money(discountPercentPerQty, currency).Amount.ToString(defaultNumberFormat);

            DiscountAmountType.SelectedValue = discountValueType;

            Quantity.Text = quantity.ToString(defaultNumberFormat);
        }

        #endregion

        #region IFrameFormControl Members

        public string ValidationGroup
        {
            // The frame host validates this control using the group of the quantity validator.
            get { return this.RequiredFieldValidator3.ValidationGroup; }
        }

        /// <summary>
        /// Loads the control values.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void LoadControlValues(Object sender)
        {
            // Nothing to load; values are bound in Page_Load.
            return;
        }

        /// <summary>
        /// Saves the control values.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <returns></returns>
        public IDictionary<String, String> SaveControlValues(Object sender)
        {
            Dictionary<string, string> res = new Dictionary<string, string>();
            // Subtracts the order-level discount from the entered amount. Example: 15 − 5 = 10,
            // while 3 − 5 is clamped to 0 below.
            decimal totalDiscountValue = Convert.ToDecimal(DiscountAmount.Text) - CurrentLineItem.GetOrderDiscountValue();

            res["ShipmentId"] = this.ContainerId.ToString();
            res["LineItemId"] = this.LineItemId.ToString();
            res["Quantity"] = Quantity.Text;
            res["DiscountAmount"] = Math.Max(decimal.Zero, totalDiscountValue).ToString();

            return res;
        }
        #endregion

        #region Private Functions
        private bool IsCustomUnitPriceEnabled()
        {
            // Same permission check that enables the placed price field.
            return PrincipalInfo.Current.IsPermitted(x => x.Order.ChangePrice);
        }

        private bool IsShoppingCart()
        {
            // Any ICart counts as a cart, regardless of the command view name.
            return _currentOrderGroup is ICart;
        }

        #endregion

        protected void CustomValidatorDiscountValue_OnServerValidate(object sender, ServerValidateEventArgs e)
        {
            decimal value;
            // Parses the placed price text after dropping its first character.
            decimal price = decimal.Parse(PlacedPrice.Text.Substring(1));
            if (decimal.TryParse(e.Value, out value))
            {
                // Fails only for a value that parses and lies below zero or above the price; text
                // that does not parse leaves the result unchanged.
                if ((value < 0) ||
                    (value > price))
                {
                    e.IsValid = false;
                }
            }
        }

        protected void DiscountAmountValidate(object source, ServerValidateEventArgs args)
        {
            // Starts valid; only a range failure or a parse failure makes it invalid.
            args.IsValid = true;
            try
            {
                decimal value = System.Convert.ToDecimal(args.Value);

                // Type 1 is checked as a percent; any other type as an amount no greater than the
                // placed price.
                if (Convert.ToInt32(DiscountAmountType.SelectedItem.Value) == 1)
                {
                    // is percentage type, validate percentage range
                    args.IsValid = value >= 0 && value <= 100;
                    DiscountAmountValidator.ErrorMessage =
					    "* Percentage Based discount amount must be between 0 and 100.";
                }
                else
                {
                    decimal price = decimal.Parse(PlacedPrice.Text);
                    // Quantity is parsed only so that bad quantity text fails this check through
                    // the FormatException handler.
                    decimal quantity = decimal.Parse(Quantity.Text);
                    // is value amount, validate value range	
                    args.IsValid = value >= decimal.Zero && value <= price;
                    DiscountAmountValidator.ErrorMessage =
					    "* Value Based discount amount must be greater than 0 and less than or equal the price.";
                }
            }
            catch (FormatException)
            {
                // Text that does not parse as a number fails the check.
                args.IsValid = false;
            }
        }
    }
}
