/*
 * Admin dialog that completes a purchase order's return form, shows the refund figures, and lets
 * the operator refund a chosen amount through a selected payment method. On first load Page_Load
 * closes the dialog unless the return is awaiting completion, then fills the figures through
 * CalculateRefund, which completes the return at once when the exchange order covers every
 * returned item. On every load the typed amount is copied into the payment selector. Save
 * validates the page, may create the refund payment, and then DoCompleteReturn marks the form
 * complete, moves money between the original and exchange orders, adds a note, runs
 * SaveChangesWorkflow and saves. Any exception is shown in lblErrorInfo and keeps the dialog open,
 * while success closes the frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using EPiServer;
using EPiServer.Commerce.Order;
using EPiServer.Core;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce;
using Mediachase.Commerce.Engine;
using Mediachase.Commerce.Engine.Events;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Pricing;
using Mediachase.Commerce.Security;
using Mediachase.Web.Console;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
    public class OrderCompleteReturnForm : System.Web.UI.UserControl
    {
        /// <summary>
        /// Static service-locator handles, so every instance of the control shares them.
        /// </summary>
        private static Injected<IReturnOrderFormCalculator> _returnOrderFormCalculator;
        private static Injected<IMarketService> _marketService;
        private static Injected<IOrderRepository> _orderRepository;
        private static Injected<IPurchaseOrderFactory> _purchaseOrderFactory;
        private static Injected<IOrderGroupCalculator> _orderGroupCalculator;
        /// <summary>
        /// Kept from the last NewPaymentEventArgs bubbled up from a child control.
        /// </summary>
        private NewPaymentEventArgs _newPaymentEventArgs;

        protected System.Web.UI.WebControls.Label lblErrorInfo;
        protected System.Web.UI.WebControls.BulletedList blWarnings;
        protected System.Web.UI.WebControls.Label lblItemsTotal;
        protected System.Web.UI.WebControls.Label lblInvalidDiscountsTotal;
        protected System.Web.UI.WebControls.Label lblExchangeTotal;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox tbAmount;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RangeValidator RangeValidator1;
        protected PaymentTransactionTypeControl TransactionTypeControl1;
        protected PaymentMethodSelectControl PaymentMethodSelectControl1;
        protected IMButton btnSave;
        protected IMButton btnCancel;

        /// <summary>
        /// Gets the order group id.
        /// </summary>
        /// <value>The order group id.</value>
        public int OrderGroupId
        {
            get
            {
                // The purchase order id comes from the "id" query string parameter on every read.
                return ManagementHelper.GetIntFromQueryString("id");
            }
        }

        /// <summary>
        /// Gets or sets the Return Order Form Id.
        /// </summary>
        /// <value>The return order form id.</value>
        public int ReturnOrderFormId
        {
            get
            {
                // ViewState wins once set, so postbacks keep the form id even if the query string
                // lacks it; otherwise the "ReturnOrderFormId" query value is used, defaulting to
                // 0.
                object result = ViewState["ReturnOrderFormId"];

                if (result == null)
                {
                    result = ManagementHelper.GetIntFromQueryString("ReturnOrderFormId", 0);
                }

                return (int)result;
            }
            set
            {
                ViewState["ReturnOrderFormId"] = value;
                // Also published in HttpContext.Items so other code in the same request can read
                // it.
                System.Web.HttpContext.Current.Items["ReturnOrderFormId"] = value;
            }
        }

        protected Mediachase.Commerce.Orders.PurchaseOrder CurrentOrder
        {
            get
            {
                // Each read calls OrderHelper again with OrderGroupId.
                return OrderHelper.GetPurchaseOrderById(OrderGroupId);
            }
        }

        protected IReturnOrderForm CurrentReturnOrderForm
        {
            get
            {
                // SingleOrDefault gives null when no return form has this id and throws if more
                // than one does.
                return CurrentOrder.ReturnOrderForms.ToArray().SingleOrDefault(x => x.OrderFormId == ReturnOrderFormId);
            }
        }

        protected string ReturnCommand
        {
            get
            {
                // Empty when the query string has no ReturnCommand, in which case CloseDialog
                // passes no command.
                return Request.QueryString["ReturnCommand"] ?? string.Empty;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Disables the save button in the browser on click so it cannot be pressed again while
            // the postback runs.
            btnSave.Attributes.Add("onclick","this.disabled = 'true';");

            if (!CurrentReturnOrderForm.IsAwaitingCompletion())
            {
                CloseDialog();
                return;
            }

            // Refund figures are computed only on the first request; postbacks keep the amount the
            // user typed.
            if (!IsPostBack)
            {
                CalculateRefund();
            }

            // Copying the text box into the selector on every load means CreatePayment uses the
            // edited amount on save; text that fails to parse leaves the previous Amount in place.
            if (!string.IsNullOrEmpty(tbAmount.Text))
            {
                decimal amount;
                // Convert amount field to decimal
                if (decimal.TryParse(tbAmount.Text, NumberStyles.Any, CultureInfo.CurrentUICulture, out amount))
                {
                    PaymentMethodSelectControl1.Amount = amount;
                }
            }

            var retForm = CurrentReturnOrderForm;

            Guid? customerId;
            // On first load, an order currently open in edit mode stops the page with an
            // exception.
            if (!IsPostBack && OrderHelper.IsPurchaseOrderInEditMode(CurrentOrder.OrderGroupId, out customerId))
            {
                throw new Exception();
            }

            // Stores the id so later postbacks read it from ViewState.
            ReturnOrderFormId = retForm.OrderFormId;

            BindButtons();
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        private void BindButtons()
        {
            btnSave.CustomImage = Page.ResolveUrl("~/Apps/MetaDataBase/images/ok-button.gif");
            btnCancel.CustomImage = Page.ResolveUrl("~/Apps/MetaDataBase/images/cancel-button.gif");
        }

        /// <summary>
        /// Rebinds the payment selector with the bubbled payment id and transaction type; returning
        /// false lets the event keep bubbling to parent controls.
        /// </summary>
        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            if (args is NewPaymentEventArgs)
            {
                _newPaymentEventArgs = args as NewPaymentEventArgs;

                PaymentMethodSelectControl1.PaymentId = _newPaymentEventArgs.PaymentId;
                PaymentMethodSelectControl1.CurrentTransactionType = _newPaymentEventArgs.TransactionType;
                PaymentMethodSelectControl1.DataBind();
            }

            return false;
        }

        protected void btnCancel_ServerClick(object sender, EventArgs e)
        {
            CloseDialog();
        }

        protected void btnSave_ServerClick(object sender, EventArgs e)
        {
            //Validate
            Page.Validate();

            // Failing validators leave the dialog open with their messages and complete nothing.
            if (!Page.IsValid)
            {
                return;
            }

            CompleteReturn(true);
        }

        private void CloseDialog()
        {
            string retCommand = string.Empty;

            // A ReturnCommand is wrapped in CommandParameters so the parent frame runs it after
            // closing.
            if (!string.IsNullOrEmpty(ReturnCommand))
                retCommand = (new CommandParameters(ReturnCommand)).ToString();

            CommandHandler.RegisterCloseOpenedFrameScript(Page, retCommand, true);
        }

        /// <summary>
        /// With createPayment false, no refund is checked or created and only the return is
        /// completed.
        /// </summary>
        private void CompleteReturn(bool createPayment)
        {
            var hasError = false;
            try
            {
                if (createPayment)
                {
                    // Get Total captured sum
                    if (CurrentOrder.OrderForms[0].CapturedPaymentTotal < PaymentMethodSelectControl1.Amount)
                    {
                        throw new Exception("There is no money for refund");
                    }

                    // A zero amount creates no payment but the return is still completed.
                    if (PaymentMethodSelectControl1.Amount > decimal.Zero)
                    {
                        PaymentMethodSelectControl1.CreatePayment();
                    }
                }

                DoCompleteReturn(CurrentOrder, CurrentReturnOrderForm);
            }
            catch (Exception ex)
            {
                hasError = true;
                lblErrorInfo.Text = ex.Message;
            }

            if (hasError)
            {
                lblErrorInfo.Visible = true;
            }
            else
            {
                CloseDialog();
            }
        }

        private void DoCompleteReturn(IPurchaseOrder purchaseOrder, IReturnOrderForm returnForm)
        {
            // Complete the Return
            returnForm.Status = ReturnFormStatus.Complete;

            IPurchaseOrder exchngOrder = null;

            // Remove the exchange payment transactions to the original and exchange orders
            if (returnForm.ExchangeOrderGroupId != null)
            {
                exchngOrder = _orderRepository.Service.Load<IPurchaseOrder>(returnForm.ExchangeOrderGroupId.Value);
            }

            if (exchngOrder != null)
            {
                exchngOrder.OrderStatus = OrderStatus.InProgress;

                //Calculate amount that should be transferred between orders
                var totalAmount = CalculateExchangePaymentTotal(purchaseOrder, exchngOrder, returnForm);

                // A negative total is clamped so no negative payment is recorded.
                totalAmount = Math.Max(totalAmount, 0);

                //Reversal (void) payment to original order
                var reversalPayment = CreateExchangePayment(TransactionType.Void, totalAmount);
                // The void goes to the order form the return came from; First throws if no form
                // has that id.
                purchaseOrder.Forms.First(form => form.OrderFormId == returnForm.OriginalOrderFormId).Payments.Add(reversalPayment);

                //Capture payment to exchange order
                var capturePayment = CreateExchangePayment(TransactionType.Capture, totalAmount);
                // The matching capture lands on the exchange order's first form, so both orders
                // record the same amount.
                exchngOrder.Forms.First().Payments.Add(capturePayment);
            }

            AddNoteToPurchaseOrder(
                "OrderNote_ChangeReturnStatusPattern",
                CurrentOrder,
                CurrentReturnOrderForm.OrderFormId.ToString(),
                CurrentReturnOrderForm.Status.ToString());

            //Force to do build tax and save calculable
            var args = new Dictionary<string, object>
            {
                { "Shipment", CurrentReturnOrderForm.Shipments.FirstOrDefault() }
            };

            // The workflow gets the return form's first shipment, or null if it has none; a
            // non-completed result throws its own exception or a generic one, so neither order is
            // saved through the repository.
            var workflowResults = OrderGroupWorkflowManager.RunWorkflow(CurrentOrder, "SaveChangesWorkflow", false, args);
            if (workflowResults.Status != WorkflowStatus.Completed)
            {
                throw workflowResults.Exception ?? new Exception("Unknown error");
            }

            if (exchngOrder != null)
            {
                // The exchange order is saved before the original purchase order.
                _orderRepository.Service.Save(exchngOrder);
            }

            _orderRepository.Service.Save(purchaseOrder);
        }

        private decimal CalculateExchangePaymentTotal(IPurchaseOrder purchaseOrder, IPurchaseOrder exchangeOrder, IReturnOrderForm returnForm)
        {
            // The market is taken from the original order so the return total uses its pricing
            // rules.
            var market = _marketService.Service.GetMarket(CurrentOrder.MarketId);

            var returnTotal = _returnOrderFormCalculator.Service.GetTotal(returnForm, market, purchaseOrder.Currency).Amount;
            var exchangeOrderTotal = exchangeOrder.GetTotal(_orderGroupCalculator.Service).Amount;

            // The transfer is capped by both totals, e.g. a return worth 80 and an exchange worth
            // 60 move 60.
            return Math.Min(returnTotal, exchangeOrderTotal);
        }

        private IPayment CreateExchangePayment(TransactionType type, decimal amount)
        {
            // Amount and transaction type are set by the caller; the status is always Processed
            // and the type is stored as the enum name.
            var result = _purchaseOrderFactory.Service.CreateExchangePayment();

            result.Amount = amount;
            result.TransactionType = type.ToString();
            result.Status = PaymentStatus.Processed.ToString();

            return result;
        }


        /// <summary>
        /// Calculates the refund.
        /// </summary>
        private void CalculateRefund()
        {
            // Cast to OrderForm only to read DiscountAmount; any other implementation yields null
            // and a zero discount.
            var returnForm = CurrentReturnOrderForm as OrderForm;

            var market = _marketService.Service.GetMarket(CurrentOrder.MarketId);
            var returnOrderSubtotal = _returnOrderFormCalculator.Service.GetTotal(CurrentReturnOrderForm, market, (Currency)CurrentOrder.BillingCurrency);

            var exchngOrderGroupId = CurrentReturnOrderForm.ExchangeOrderGroupId;
            // The exchange order is loaded only when the return form names one.
            var exchangeOrder = exchngOrderGroupId.HasValue ? OrderContext.Current.Get<PurchaseOrder>(exchngOrderGroupId.Value) : null;

            decimal exchangeOrderSubtotal = 0;
            var orderFormDiscount = returnForm == null ? decimal.Zero : returnForm.DiscountAmount;

            if (exchangeOrder != null)
            {
                exchangeOrderSubtotal = exchangeOrder.Total;

                var exchangeItems = exchangeOrder.GetAllLineItems();

                // When every return line has an exchange line with the same code and at least the
                // same quantity, e.g. returning 2 of A against an exchange of 3 of A, the return
                // is completed with no payment and the figures are skipped. LINQ All is true for a
                // form with no return lines, so such a form also completes here.
                if (CurrentReturnOrderForm.GetAllReturnLineItems().All(returnItem => exchangeItems.Any(exchangeItem => exchangeItem.Code.Equals(returnItem.Code) && exchangeItem.Quantity >= returnItem.Quantity)))
                {
                    CompleteReturn(false);
                    return;
                }
            }

            // The suggested refund is the return total minus the exchange total, capped by the
            // captured total and floored at 0; e.g. 100 - 30 = 70, capped to 50 when only 50 was
            // captured, and 100 - 120 = -20 becomes 0.
            decimal availableForRefund = CurrentOrder.OrderForms[0].CapturedPaymentTotal;
            decimal autoRefundTotal = returnOrderSubtotal.Amount - exchangeOrderSubtotal;
            autoRefundTotal = Math.Min(autoRefundTotal, availableForRefund);
            autoRefundTotal = Math.Max(autoRefundTotal, 0);

            CultureInfo culture = ManagementContext.Current.ConsoleUICulture;
            // Figures are shown with two decimals in the console UI culture.
            string amountFormatFormatterString = "#0.00";

            decimal invalidDiscountTotal = decimal.Negate(orderFormDiscount);

            // The items total adds the form discount back, e.g. a subtotal of 90 and a discount of
            // 10 show 100 here and -10 as invalid discounts.
            this.lblItemsTotal.Text = (returnOrderSubtotal.Amount + orderFormDiscount).ToString(amountFormatFormatterString, culture);
            this.lblInvalidDiscountsTotal.Text = invalidDiscountTotal.ToString(amountFormatFormatterString, culture);
            this.lblExchangeTotal.Text = exchangeOrderSubtotal.ToString(amountFormatFormatterString, culture);
            this.tbAmount.Text = (autoRefundTotal).ToString(amountFormatFormatterString, culture);

            var warningMessages = new List<string>();

            // The warning appears only when the return form carried a discount and an exchange
            // order with a positive total exists.
            if (invalidDiscountTotal < 0 && exchangeOrderSubtotal > 0)
            {
                if (warningMessages.Count > 0)
                    warningMessages.Add("");
                warningMessages.Add(Resources.SharedStrings.Complete_Return_Discount_Verification_Warning);
            }

            if (warningMessages.Count > 0)
            {
                // The bulleted list is bound only when there is a warning, so otherwise it stays
                // empty.
                blWarnings.DataSource = warningMessages;
                blWarnings.DataBind();
            }

            this.TransactionTypeControl1.DataBind();
        }

        protected static void AddNoteToPurchaseOrder(string noteDetaisPatternName, PurchaseOrder purchaseOrder, params string[] parmeters)
        {
            // The note text is a pattern from the OrderStrings global resources, filled by
            // string.Format with the given parameters, e.g. the form id and status for the
            // status-change note.
            string pattern = HttpContext.GetGlobalResourceObject("OrderStrings", noteDetaisPatternName) as string;
            string noteDetails = string.Format(pattern, parmeters);
            // The note is added as a System note attributed to the current principal's contact id.
            OrderNotesManager.AddNoteToPurchaseOrder(purchaseOrder, noteDetails, OrderNoteTypes.System, PrincipalInfo.CurrentPrincipal.GetContactId());
        }
    }
}
