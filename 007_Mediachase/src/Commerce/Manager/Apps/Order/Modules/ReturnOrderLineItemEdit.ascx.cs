/*
 * Runs the dialog that adds or edits one line item on a return order form. The order id, return
 * form id, shipment id, optional line item id and command name come from the query string. Lazy
 * properties look up the purchase order and cache the original form, return form, shipment and
 * line item. If LineItemId names an item in the return form, the control is in edit mode.
 * Otherwise the user picks from original shipment items that can still be returned. BindData fills
 * the fields and sets the largest allowed quantity. btnSave creates or updates the return line
 * item, recalculates its price, stores the order in the session and closes the frame.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Common;
using EPiServer;
using EPiServer.Core;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
    public class ReturnOrderLineItemEdit : System.Web.UI.UserControl
    {
        /// <summary>
        /// Static Injected fields resolve their services through the service locator when Service
        /// is read, and all instances of the control share them.
        /// </summary>
        private static Injected<ReferenceConverter> _referenceConverter;
        private static Injected<IPurchaseOrderFactory> _purchaseOrderFactory;
        private static Injected<IReturnOrderService> _returnOrderService;
        private static Injected<IReturnLineItemCalculator> _returnLineItemCalculator;

        protected Label lblErrorInfo;
        protected Panel FormPanel;
        protected UpdatePanel MainContentPanel;
        protected HtmlTableRow LineItemSelectRow;
        protected Label Label5;
        protected DropDownList OriginalLineItems;
        protected Label Label7;
        protected Label CodeLabel;
        protected Label Label1;
        protected Label DisplayName;
        protected Label Label3;
        protected Label ListPrice;
        protected Label LabelPlacePrice;
        protected Label PlacedPrice;
        protected Label LabelDiscount;
        protected Label Discount;
        protected Label Label6;
        protected Label QuantityText;
        protected Label Label2;
        protected TextBox ReturnQuantity;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RangeValidator QuantityRangeValidator;
        protected CompareValidator CompareValidator;
        protected HtmlTableCell DivReturnReason;
        protected Label LabelReturnReason;
        protected DropDownList ReturnReasonList;
        protected IMButton btnSave;
        protected IMButton btnCancel;

        /// <summary>
        /// When this id matches a line item in the return form, IsEditMode becomes true.
        /// </summary>
        protected int LineItemId
        {
            get { return ManagementHelper.GetIntFromQueryString("LineItemId"); }
        }

        public int OrderGroupId
        {
            get { return ManagementHelper.GetIntFromQueryString("id"); }
        }

        public int ReturnOrderFormId
        {
            get
            {
                return ManagementHelper.GetIntFromQueryString("ReturnOrderFormId");
            }
        }

        /// <summary>
        /// Not cached: each read calls OrderHelper.GetPurchaseOrderById again.
        /// </summary>
        protected PurchaseOrder CurrentOrder
        {
            get
            {
                return OrderHelper.GetPurchaseOrderById(OrderGroupId);
            }
        }

        protected int CurrentShipmentId
        {
            get
            {
                return ManagementHelper.GetIntFromQueryString("ShipmentId");
            }
        }

        /// <summary>
        /// Per-request caches for the lazy properties below. A null lookup result is not cached, so
        /// the lookup repeats on each read.
        /// </summary>
        private OrderForm _originalOrderForm;
        private OrderForm _returnOrderForm;
        private Shipment _shipment;
        private LineItem _currentLineItem;
        protected Shipment OriginalShipment
        {
            get
            {
                // Searches only the shipments of the first order form for the ShipmentId from the
                // query string, and gives null if none matches.
                return _shipment ?? (_shipment = CurrentOrder.OrderForms[0].Shipments.ToArray().FirstOrDefault(x => x.ShipmentId == CurrentShipmentId));
            }
        }

        protected OrderForm CurrentReturnOrderForm
        {
            get
            {
                return _returnOrderForm ?? (_returnOrderForm = GetReturnOrderForm());
            }
        }

        protected OrderForm OriginalOrderForm
        {
            get
            {
                // The first order form of the purchase order is treated as the original form.
                return _originalOrderForm ??
                       (_originalOrderForm = CurrentOrder.OrderForms.ToArray().FirstOrDefault());
            }
        }

        protected LineItem CurrentLineItem
        {
            get
            {
                // Looks up LineItemId in the return form, not the original one. A match means edit
                // mode.
                return _currentLineItem ?? (_currentLineItem = CurrentReturnOrderForm.LineItems.FindItem(LineItemId));
            }

        }

        /// <summary>
        /// Gives null when the purchase order is not found or no return form has the
        /// ReturnOrderFormId from the query string.
        /// </summary>
        private OrderForm GetReturnOrderForm()
        {
            PurchaseOrder order = CurrentOrder;
            if (order == null)
            {
                return null;
            }

            return order.ReturnOrderForms.ToArray().Where(x => x.OrderFormId == ReturnOrderFormId).FirstOrDefault();
        }

        private LineItem GetOriginalLineItem(int originalLineItemId)
        {
            // The null-conditional chain gives null when the original form or its line items are
            // null, or the id is not found.
            return OriginalOrderForm?.LineItems?.FindItem(originalLineItemId);
        }

        /// <summary>
        /// Passed on as command parameters when the frame closes. It is empty when the query string
        /// has no commandName.
        /// </summary>
        protected string CommandName
        {
            get
            {
                if (Request.QueryString["commandName"] != null)
                {
                    return Request.QueryString["commandName"];
                }
                return string.Empty;
            }
        }

        #region Page Methods
        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // reset error
            lblErrorInfo.Text = string.Empty;

            // Fields are filled only on the first request. On postbacks the dropdown items and
            // typed values come back from view state, so only the buttons are bound again.
            if (!IsPostBack)
            {
                BindData(true);
            }

            BindButtons();
        }

        protected override void OnInit(EventArgs e)
        {
            // The handler is attached in OnInit so it is in place before postback change events
            // are raised.
            OriginalLineItems.SelectedIndexChanged += OriginalLineItems_SelectedIndexChanged;
            base.OnInit(e);
        }

        /// <summary>
        /// Originals the LineItems_ selected index changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void OriginalLineItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Binds again with rebindLineItems false so the user's selection is kept. Update then
            // refreshes the UpdatePanel during the partial postback.
            BindData(false);
            MainContentPanel.Update();
        }
        #endregion

        protected bool IsEditMode
        {
            get { return CurrentLineItem != null; }
        }

        /// <summary>
        /// Binds the buttons.
        /// </summary>
        private void BindButtons()
        {
            btnSave.Text = this.GetGlobalResourceObject("Common", "btnOK").ToString();
            btnSave.CustomImage = this.Page.ResolveUrl("~/Apps/MetaDataBase/images/ok-button.gif");
            btnCancel.Text = this.GetGlobalResourceObject("Common", "btnCancel").ToString();
            btnCancel.CustomImage = this.Page.ResolveUrl("~/Apps/MetaDataBase/images/cancel-button.gif");
            // The cancel button closes the opened frame through client script added to its onclick
            // attribute.
            this.btnCancel.Attributes.Add("onclick", CommandHandler.GetCloseOpenedFrameScript(this.Page, string.Empty, false, true));
        }

        private void BindData(bool rebindLineItems)
        {
            // In edit mode the item is fixed, so the row for choosing an original item is hidden.
            LineItemSelectRow.Visible = !IsEditMode;

            LineItem selectedLineItem = CurrentLineItem;
            if (!IsEditMode)
            {
                if (rebindLineItems)
                {
                    BindOriginalLineItemsList();
                }

                // With nothing left to return, an error is shown, the form is hidden and binding
                // stops.
                if (OriginalLineItems.Items.Count == 0)
                {
                    lblErrorInfo.Text = "Nothing to return!";
                    lblErrorInfo.Visible = true;
                    FormPanel.Visible = false;
                    return;
                }

                // In add mode the selected value is an original line item id, so the values shown
                // come from the original item.
                selectedLineItem = OriginalOrderForm != null ? GetOriginalLineItem(int.Parse(OriginalLineItems.SelectedValue)) : null;
            }

            if (selectedLineItem == null)
            {
                // With no item, the fields are blanked and the quantity limit is one.
                SetFormFieldsValues(string.Empty, string.Empty, string.Empty, decimal.Zero, decimal.Zero,
                                    decimal.One, string.Empty);
                return;
            }

            var order = (IPurchaseOrder)CurrentOrder;
            var shipment = OriginalShipment;
            // This assignment compiles because LineItem implements IReturnLineItem. In add mode,
            // OriginalLineItemId and ReturnReason are read from the original item itself.
            IReturnLineItem returnLineItem = selectedLineItem;
            // Quantity already held by unsaved return items for the same code is subtracted, so it
            // cannot be requested twice.
            var unsavedReturnQty = GetUnsavedReturnQuantity(order, shipment.ShipmentId, selectedLineItem);
            var maxQuantity = GetMaxAvailableReturnQuantity(order, shipment, returnLineItem) - unsavedReturnQty;
            if (IsEditMode)
            {
                // Adds back the item's own return quantity, which was counted as already returned.
                // Example: original 5, saved returns 2, unsaved 1 gives 2. In edit mode, an item
                // whose own quantity is 1 raises this to 3.
                maxQuantity += CurrentLineItem.ReturnQuantity;
            }
            var code = selectedLineItem.Code;
            var displayName = selectedLineItem.DisplayName;
            var listPrice = GetListPriceString(order.MarketId, order.MarketName, order.Currency, selectedLineItem, order.CustomerId);
            var placedPrice = selectedLineItem.PlacedPrice;
            var discount = selectedLineItem.GetEntryDiscountValue();
            // The quantity field starts at the full remaining amount.
            var returnQuantity = maxQuantity;
            var reason = returnLineItem?.ReturnReason ?? string.Empty;

            SetFormFieldsValues(code, displayName, listPrice, placedPrice, discount, returnQuantity, reason);
        }

        /// <summary>
        /// Gives one of three texts: a note that the entry's code has no content link, the price
        /// from OrderHelper for the market, currency, quantity and customer, or "Not available in"
        /// followed by the market name.
        /// </summary>
        private static string GetListPriceString(MarketId marketId, string marketName, Currency currency, ILineItem lineItem, Guid customerId)
        {
            if (ContentReference.IsNullOrEmpty(_referenceConverter.Service.GetContentLink(lineItem.Code)))
            {
                return "Entry was deleted or its code has been changed.";
            }

            var price = OrderHelper.GetLineItemPrice(marketId, currency, lineItem.Code, lineItem.Quantity, customerId);
            if (price != null)
            {
                return price.Money.ToString();
            }

            return "Not available in " + marketName;
        }

        private void BindOriginalLineItemsList()
        {
            // Starts from the items of the original shipment that can be returned. It drops items
            // already fully returned on this form (Quantity equals ReturnQuantity) and codes
            // already fulfilled as returns.
            var returnableOrNotFulfillableLineItems = ReturnExchangeManager.GetAvailableForReturnLineItems(OriginalShipment);

            var returnLineItemsOriginalIds = CurrentReturnOrderForm.LineItems.Where(li => li.Quantity == li.ReturnQuantity).Select(x => x.OrigLineItemId);
            var fulfilledItemCodes = PurchaseOrderManager.GetFulfilledReturnItemCodes(CurrentOrder, OriginalShipment);
            OriginalLineItems.DataSource = returnableOrNotFulfillableLineItems.Where(
                x => !returnLineItemsOriginalIds.Contains(x.LineItemId) && !fulfilledItemCodes.Contains(x.Code));

            OriginalLineItems.DataBind();
        }

        private void SetFormFieldsValues(string code, string displayName, string listPrice, decimal placedPrice, decimal discount, decimal remainingQuantity, string returnReason)
        {
            // The same two-decimal format is used for quantities, so 3 shows as "3.00" and the
            // range validator's maximum gets the same string.
            const string currencyFormat = "#0.00";

            CodeLabel.Text = code;
            DisplayName.Text = displayName;
            ListPrice.Text = listPrice;
            PlacedPrice.Text = placedPrice.ToString(currencyFormat);
            Discount.Text = discount.ToString(currencyFormat);
            ReturnQuantity.Text = remainingQuantity.ToString(currencyFormat);

            // The resource string is a format whose placeholder gets the remaining quantity.
            QuantityRangeValidator.ErrorMessage = string.Format(UtilHelper.GetResFileString("{OrderStrings:Return_Max_Quantity_Error}"), remainingQuantity);
            QuantityText.Text = remainingQuantity.ToString(currencyFormat);
            QuantityRangeValidator.MaximumValue = remainingQuantity.ToString(currencyFormat);

            // The reason list is cleared and filled again on every bind so entries are not
            // doubled.
            ReturnReasonList.Items.Clear();

            foreach (ReturnReasonsDto.ReturnReasonDictionaryRow reasonRow in ReturnReasonsManager.GetReturnReasonsDto(false).ReturnReasonDictionary)
            {
                ReturnReasonList.Items.Add(new ListItem(reasonRow.ReturnReasonText, reasonRow.ReturnReasonId.ToString()));
            }

            // With no return reasons set up, the reason row is hidden and the preselection below
            // is skipped.
            if (ReturnReasonList.Items.Count == 0)
            {
                ReturnReasonList.Visible = false;
                LabelReturnReason.Visible = false;
                DivReturnReason.Visible = false;
                return;
            }

            ManagementHelper.SelectListItem(ReturnReasonList, returnReason, StringComparer.Ordinal);
            ReturnReasonList.Visible = true;
            LabelReturnReason.Visible = true;
            DivReturnReason.Visible = true;
        }

        protected void btnSave_ServerClick(object sender, EventArgs e)
        {
            // Validators run on the server first. Nothing is saved when they fail or no return
            // form matches the query string.
            Page.Validate();
            if (!Page.IsValid || null == CurrentReturnOrderForm)
            {
                return;
            }

            // The text is parsed with the current culture after the validators have accepted it.
            var quantity = decimal.Parse(ReturnQuantity.Text);
            var returnReason = string.Empty;

            if (ReturnReasonList.SelectedItem != null)
            {
                // ListItem.ToString gives the item's text, so the stored reason is the reason
                // text, not its id.
                returnReason = ReturnReasonList.SelectedItem.ToString();
            }

            var lineItem = CurrentLineItem;
            if (!IsEditMode)
            {
                // The id stays 0 when the list is empty or the selected value does not parse.
                var lineItemId = 0;

                if (OriginalLineItems.Items.Count > 0)
                {
                    int.TryParse(OriginalLineItems.SelectedValue, out lineItemId);
                }

                var orderLineItem = GetOriginalLineItem(lineItemId);
                // In add mode the factory builds a return line item from the original one, and it
                // goes into the first shipment of the return form.
                lineItem = _purchaseOrderFactory.Service.CreateReturnLineItem(orderLineItem, quantity, returnReason) as LineItem;
                CurrentReturnOrderForm.Shipments.First().LineItems.Add(lineItem);
            }

            if (null != OriginalShipment && null != CurrentReturnOrderForm)
            {
                // A return shipment is linked to its original shipment by a tracking number equal
                // to the original ShipmentId as text. First requires such a shipment to exist.
                var shipment = CurrentReturnOrderForm.Shipments.First(x => x.ShipmentTrackingNumber == OriginalShipment.ShipmentId.ToString());
                shipment.LineItems.FirstOrDefault(li => li.LineItemId == lineItem.LineItemId).ReturnQuantity = quantity;
            }

            lineItem.ReturnQuantity = quantity;
            // The quantity is set and promotions invalidated before the calculator runs, so the
            // extended price uses the new quantity.
            _returnOrderService.Service.InvalidatePromotions(CurrentOrder, CurrentReturnOrderForm);
            lineItem.ExtendedPrice = (decimal)_returnLineItemCalculator.Service.GetExtendedPrice(lineItem, (Currency)CurrentOrder.BillingCurrency);
            ((IReturnLineItem)lineItem).ReturnReason = returnReason;

            CHelper.RequireDataBind();

            string commandParameters = string.Empty;
            if (!string.IsNullOrEmpty(CommandName))
            {
                commandParameters = new CommandParameters(CommandName).ToString();
            }

            // The changed purchase order is stored through OrderSessionManager before the frame
            // closes.
            OrderSessionManager.SetOrderGroupObject(CurrentOrder);

            // Closes the dialog frame and passes the command parameters, which are empty when no
            // commandName was given.
            CommandHandler.RegisterCloseOpenedFrameScript(Page, commandParameters, true);
        }

        /// <summary>
        /// Sums the return quantity of items with negative LineItemId, which this code treats as
        /// not yet saved. They are taken from active return shipments linked to the original
        /// shipment and matched by code and gift flag rather than by id.
        /// </summary>
        private decimal GetUnsavedReturnQuantity(IPurchaseOrder order, int originalShipmentId, ILineItem lineItem)
        {
            return order.GetActiveReturnForms()
                .SelectMany(of => of.Shipments)
                .Where(s => s.ShipmentTrackingNumber == originalShipmentId.ToString())
                .SelectMany(s => s.LineItems)
                .Where(li => li.Code == lineItem.Code && li.LineItemId < 0 && li.IsGift == lineItem.IsGift)
                .Sum(li => li.ReturnQuantity);
        }

        /// <summary>
        /// Original shipment quantity minus the return quantity of saved items (positive
        /// LineItemId) pointing at the same original line item. For example, 5 ordered with saved
        /// returns of 2 and 1 leaves 2.
        /// </summary>
        private decimal GetMaxAvailableReturnQuantity(IPurchaseOrder order, IShipment originalShipment, IReturnLineItem selectedLineItem)
        {
            if (selectedLineItem == null)
            {
                return decimal.Zero;
            }
            // In edit mode the item is a return item, so its OriginalLineItemId is used. In add
            // mode the item is the original, so its own LineItemId is used.
            var originalLineItemId = IsEditMode ? selectedLineItem.OriginalLineItemId.Value : selectedLineItem.LineItemId;
            var originalLineItemQty = originalShipment.LineItems.FirstOrDefault(li => li.LineItemId == originalLineItemId).Quantity;
            var returnedQty = order.GetActiveReturnForms()
                .SelectMany(of => of.Shipments)
                .Where(s => s.ShipmentTrackingNumber == originalShipment.ShipmentId.ToString())
                .SelectMany(s => s.LineItems)
                .Where(li => li.LineItemId > 0)
                .OfType<IReturnLineItem>()
                .Where(li => li.OriginalLineItemId.Value == originalLineItemId)
                .Sum(li => li.ReturnQuantity);

            return originalLineItemQty - returnedQty;
        }
    }
}
