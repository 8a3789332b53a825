/*
 * Lets an order-management page add a payment to the first order form of an order group. It offers
 * the market's payment methods, an amount box and a payment-specific metadata editor. DataBind
 * fills the method list on the first load only, then switches between new mode and edit mode: new
 * mode is PaymentId of zero and edits metadata, while edit mode locks the method and shows an
 * existing payment. Choosing a method rebuilds the editor through BindMetaForm, which loads either
 * a method-specific user control found on disk or the generic MetaDataTab. CreatePayment then
 * appends a new Payment built from the editor or copied from the existing payment. Values that
 * must survive postbacks are kept in ViewState, and the order group is cached for the life of the
 * control instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Web.Console.Interfaces;
using MetaField = Mediachase.MetaDataPlus.Configurator.MetaField;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
    public partial class PaymentMethodSelectControl : MCDataBoundControl
    {
        /// <summary>
        /// Fallback billing address id written by CreatePayment when the first order form has none.
        /// </summary>
        public const string _BillingAddressNameString = "Billing Address";

        /// <summary>
        /// Zero selects new-payment mode; any other value is matched against the payments of the
        /// first order form only. It is kept in ViewState and defaults to zero.
        /// </summary>
        public int PaymentId
        {
            get
            {
                if (ViewState["_PaymentId"] == null)
                    return 0;
                return (int)ViewState["_PaymentId"];
            }
            set { ViewState["_PaymentId"] = value; }
        }

        /// <summary>
        /// Not stored in ViewState, so it must be set again on every request. When false, the
        /// amount panel is hidden and CreatePayment takes the Amount property instead of parsing
        /// tbAmount.
        /// </summary>
        public bool UseAmountControl { get; set; } = true;

        private Guid CurrentPaymentMethod
        {
            get
            {
                if (ViewState["_CurrentPaymentMethod"] == null)
                    return Guid.Empty;
                return (Guid)ViewState["_CurrentPaymentMethod"];
            }
            set { ViewState["_CurrentPaymentMethod"] = value; }
        }

        /// <summary>
        /// Values above zero load a stored order in CurrentOrderGroup; any other value makes it ask
        /// OrderSessionManager for a new order group object.
        /// </summary>
        public int OrderGroupId
        {
            get { return Web.Console.Common.ManagementHelper.GetIntFromQueryString("id"); }
        }

        public TransactionType? CurrentTransactionType
        {
            get
            {
                if (ViewState["_CurrentTransactionType"] == null)
                    return null;
                return (TransactionType?)ViewState["_CurrentTransactionType"];
            }
            set { ViewState["_CurrentTransactionType"] = value; }
        }

        public Guid OrderGroupCustomerId
        {
            get
            {
                Guid cusId = Web.Console.Common.ManagementHelper.GetGuidFromQueryString("CustomerId");
                // With no CustomerId in the query string, the current principal's contact id is
                // used.
                if (cusId == Guid.Empty)
                {
                    cusId = EPiServer.Security.PrincipalInfo.CurrentPrincipal.GetContactId();
                }

                return cusId;
            }
        }

        public Guid CustomerId => Web.Console.Common.ManagementHelper.GetGuidFromQueryString("customerid");

        Commerce.Orders.OrderGroup _orderGroup;
        /// <summary>
        /// Lazily loaded and kept in _orderGroup, so the first access decides which source is used
        /// for the rest of this instance. A null result is looked up again on the next access.
        /// </summary>
        protected Commerce.Orders.OrderGroup CurrentOrderGroup
        {
            get
            {
                if (_orderGroup == null)
                {
                    if (OrderGroupId > 0)
                    {
                        // The query string decides the kind of order: the exact text
                        // PaymentPlan-ObjectView loads a payment plan, and anything else loads a
                        // purchase order.
                        if (!string.IsNullOrEmpty(Request.QueryString["CommandViewName"]) && Request.QueryString["CommandViewName"].Equals("PaymentPlan-ObjectView"))
                        {
                            _orderGroup = OrderHelper.GetPaymentPlanById(OrderGroupId) as Commerce.Orders.OrderGroup;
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

        protected Commerce.Orders.Payment CurrentPayment
        {
            get
            {
                // Evaluated again on every access, and returns null when no payment in the first
                // form has this PaymentId.
                return CurrentOrderGroup.OrderForms[0].Payments.ToArray().FirstOrDefault(x => x.PaymentId == PaymentId);
            }
        }

        /// <summary>
        /// Read by CreatePayment only when UseAmountControl is false.
        /// </summary>
        public decimal Amount
        {
            get
            {
                if (ViewState["_Amount"] == null)
                    return decimal.Zero;
                return (decimal)ViewState["_Amount"];
            }
            set { ViewState["_Amount"] = value; }
        }

        protected override void CreateChildControls()
        {
            if (!ChildControlsCreated)
            {
                // In new mode the editor is rebuilt on every request, postbacks included, so its
                // dynamically loaded controls exist again each time.
                if (PaymentId == 0)
                    BindMetaForm();

                base.CreateChildControls();
                ChildControlsCreated = true;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registered on every load so the client-side OptimizeMetaForm call runs after full
            // and partial postbacks alike.
            ScriptManager.RegisterStartupScript(this, GetType(), "OptimizeMetaForm", "OptimizeMetaForm();", true);
        }

        public override void DataBind()
        {
            var ci = Web.Console.ManagementContext.Current.ConsoleUICulture;
            // Four decimal places, formatted in the console UI culture; CreatePayment parses with
            // the same culture, so the text round-trips.
            var format = "#0.0000";
            // On postbacks the drop-down keeps its items through its own ViewState, so binding
            // again here would reset the user's selection.
            if (!IsPostBack)
            {
                BindData();
            }
            pnlAmount.Visible = UseAmountControl;
            if (PaymentId == 0)
            {
                MetaPlaceHolder.Visible = true;
                PaymentMethodList.Enabled = true;
                MetaDataTab.Visible = true;

                if (CurrentOrderGroup != null)
                {
                    var currentForm = CurrentOrderGroup.OrderForms[0];
                    // The suggested amount is the order total minus authorized and captured
                    // totals, floored at zero. For example, a total of 100 with 30 authorized and
                    // 50 captured gives 20.0000, while 120 already processed gives 0.0000.
                    var processedAmount = currentForm.AuthorizedPaymentTotal + currentForm.CapturedPaymentTotal;

                    var remainingAmount = 0m;

                    var orderTotal = CurrentOrderGroup.Total;
                    if (orderTotal > processedAmount)
                    {
                        remainingAmount = orderTotal - processedAmount;
                    }

                    tbAmount.Text = remainingAmount.ToString(format, ci);
                }
            }
            else
            {
                // Edit mode shows the existing payment's method and amount, and hides and locks
                // the metadata editing.
                MetaPlaceHolder.Visible = false;
                MetaDataTab.Visible = false;
                PaymentMethodList.Enabled = false;

                if (CurrentPayment != null)
                {
                    Web.Console.Common.ManagementHelper.SelectListItem(PaymentMethodList, CurrentPayment.PaymentMethodId);
                    tbAmount.Text = CurrentPayment.Amount.ToString(format, ci);
                }
            }
        }

        /// <summary>
        /// Collects, for every language of the order's market, the methods offered in that
        /// language. Tokenized payments are dropped, and so is any method restricted for a shipping
        /// method used by a shipment in the first form. Restrictions gathered from earlier
        /// languages still apply to later ones.
        /// </summary>
        private void BindData()
        {
            PaymentMethodDto paymentMethodDto = new PaymentMethodDto();
            var shipments = CurrentOrderGroup.OrderForms[0].Shipments;
            var shippingPaymentRestrictions = new List<ShippingPaymentRestriction>();

            foreach (var language in EPiServer.ServiceLocation.ServiceLocator.Current.GetInstance<Mediachase.Commerce.Markets.IMarketService>().GetMarket(CurrentOrderGroup.MarketId).Languages)
            {
                var paymentMethodDtoLocale = PaymentManager.GetPaymentMethodsByMarket(CurrentOrderGroup.MarketId.Value, language.Name);

                foreach (PaymentMethodDto.PaymentMethodRow row in paymentMethodDtoLocale.PaymentMethod)
                {
                    var paymentMethod = new PaymentMethod(row);
                    shippingPaymentRestrictions.AddRange(paymentMethod.ShippingPaymentRestriction);
                }

                foreach (PaymentMethodDto.PaymentMethodRow row in paymentMethodDtoLocale.PaymentMethod.Rows)
                {
                    // Exact string comparison on the implementation class name, so a differently
                    // formatted type name is not skipped.
                    if (row.PaymentImplementationClassName == "EPiServer.Commerce.Order.Payments.Tokenization.TokenizedPayment, EPiServer.Business.Commerce")
                        continue;

                    // For example, if method M has a restriction naming shipping method S and any
                    // shipment in the form uses S, then M is left out.
                    var paymentMethodIsRestricted = shippingPaymentRestrictions.Any(m => m.PaymentMethodId == row.PaymentMethodId && shipments.Any(x => x.ShippingMethodId == m.ShippingMethodId));
                    if (!paymentMethodIsRestricted)
                    {
                        paymentMethodDto.PaymentMethod.ImportRow(row);
                    }
                }
            }

            // Without any usable method, the control shows a red error row, disables its inputs
            // and disables the parent's save button.
            if (paymentMethodDto.PaymentMethod.Rows.Count > 0)
            {
                PaymentMethodList.DataSource = paymentMethodDto;
                PaymentMethodList.DataBind();
                if (CurrentPayment != null)
                {
                    Web.Console.Common.ManagementHelper.SelectListItem(PaymentMethodList, CurrentPayment.PaymentMethodId);
                }
                // After DataBind with no existing payment, SelectedValue is the first list item.
                // The Guid constructor throws if that value is not in Guid format.
                CurrentPaymentMethod = new Guid(PaymentMethodList.SelectedValue);
            }
            else
            {
                HtmlTableRow row = new HtmlTableRow();

                HtmlTableCell cell = new HtmlTableCell();
                // The message is formatted with the default language as its argument.
                cell.InnerText = string.Format(UtilHelper.GetResFileString("{OrderStrings:Error_No_Payment_Methods}"), Commerce.Core.Managers.CommonSettingsManager.GetDefaultLanguage());
                cell.ColSpan = 2;
                cell.Style[HtmlTextWriterStyle.Color] = "Red";

                row.Controls.Add(cell);

                pnlAmount.Controls.AddAt(0, row);

                PaymentMethodList.Enabled = false;
                tbAmount.Enabled = false;

                // The button is looked up in the parent's naming container. It may be either an
                // HTML control or a web control; a missing button or any other type is left alone.
                var saveButton = Parent.FindControl("btnSave");
                if (saveButton is HtmlControl)
                {
                    ((HtmlControl)saveButton).Disabled = true;
                }
                else if (saveButton is WebControl)
                {
                    ((WebControl)saveButton).Enabled = false;
                }
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            PaymentMethodList.SelectedIndexChanged += new EventHandler(PaymentMethodList_SelectedIndexChanged);

            // MDContext is assigned at init so the editor has a context before CreateChildControls
            // or a selection change calls BindMetaForm.
            MetaDataTab.MDContext = OrderContext.MetaDataContext;
        }

        private void PaymentMethodList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds the editor for the newly chosen method, replacing whatever editor was
            // loaded earlier in this request.
            CurrentPaymentMethod = new Guid(PaymentMethodList.SelectedValue);
            BindMetaForm();
        }

        /// <summary>
        /// Resolves the implementation class of the selected method from the market's method list.
        /// Returns null when nothing is selected or the id is not in that list.
        /// </summary>
        private Type GetPaymentType()
        {
            Type paymentType = null;

            if (!string.IsNullOrEmpty(PaymentMethodList.SelectedValue))
            {
                PaymentMethodDto ds = PaymentManager.GetPaymentMethodsByMarket(CurrentOrderGroup.MarketId.Value);
                var selectedPaymentMethod = new Guid(PaymentMethodList.SelectedValue);
                var paymentMethodRow = ds.PaymentMethod.FirstOrDefault(x => x.PaymentMethodId == selectedPaymentMethod);

                if (paymentMethodRow != null)
                {
                    paymentType = AssemblyUtil.LoadType(paymentMethodRow.PaymentImplementationClassName);
                }
            }

            return paymentType;
        }

        /// <summary>
        /// The Payment instance created here only carries the metadata the editor binds to; it is
        /// not added to the order. A method-specific control wins over the generic MetaDataTab,
        /// which is hidden when such a control is loaded.
        /// </summary>
        private void BindMetaForm()
        {
            MetaDataTab.ClearMetaControls();

            Type type = GetPaymentType();
            if (type == null)
                return;

            // Create instance of the payment class, based on payment type.
            Payment payment = (Payment)new ClassInfo(type).CreateInstance();

            if (payment == null)
                return;

            PaymentMethodDto ds = PaymentManager.GetPaymentMethod(new Guid(PaymentMethodList.SelectedValue));
            if (ds.PaymentMethod.Rows.Count > 0)
            {
                string paymentMethodSystemKeyword = ds.PaymentMethod[0].SystemKeyword;
                // When CurrentTransactionType has no value, the nullable's ToString yields an
                // empty string, so the type-specific file name is just the shared suffix.
                string editTabControlPath = ResolveMetaDataEditTabControl(paymentMethodSystemKeyword, CurrentTransactionType.ToString());

                MetaPlaceHolder.Controls.Clear();
                if (!string.IsNullOrEmpty(editTabControlPath))
                {
                    Control pmControl = Page.LoadControl(editTabControlPath);
                    MetaPlaceHolder.Controls.Add(pmControl);

                    ((Web.Console.BaseClasses.CoreBaseUserControl)pmControl).MDContext = OrderContext.MetaDataContext;

                    Dictionary<string, MetaObject> dict = new Dictionary<string, MetaObject>();
                    // The custom control gets a single entry keyed by the payment method's own
                    // language id.
                    dict.Add(ds.PaymentMethod[0].LanguageId, payment);

                    Dictionary<string, object> cntx = new Dictionary<string, object>();
                    cntx.Add("MetaObjectsContext", dict);

                    ((IAdminContextControl)pmControl).LoadContext(cntx);
                    pmControl.DataBind();
                }
            }

            MetaDataTab.MetaClassId = payment.MetaClass.Id;
            MetaDataTab.MDContext = OrderContext.MetaDataContext;
            // The generic editor covers every enabled language branch.
            MetaDataTab.Languages = EPiServer.ServiceLocation.ServiceLocator.Current.GetInstance<EPiServer.DataAbstraction.ILanguageBranchRepository>().ListEnabled().Select(b => b.Culture.Name).ToArray();

            Dictionary<string, Mediachase.MetaDataPlus.MetaObject> objects = new Dictionary<string, MetaObject>();
            foreach (string language in MetaDataTab.Languages)
            {
                // Every language maps to the same payment object, so edits in any language land on
                // one instance.
                objects.Add(language, payment);
            }
            IDictionary context = new ListDictionary();
            context.Add("MetaObjectsContext", objects);

            // Load Custom Meta Editor

            if (MetaPlaceHolder.Controls.Count == 0)
            {
                MetaDataTab.LoadContext(context);
                MetaDataTab.DataBind();
                MetaDataTab.Visible = true;
            }
            else
            {
                MetaDataTab.Visible = false;
            }
        }

        /// <summary>
        /// Returns silently when page validation fails and throws when no method is selected. Edit
        /// mode does not alter the existing payment here: it appends a new payment that copies the
        /// old one's meta fields.
        /// </summary>
        public void CreatePayment()
        {
            Page.Validate();

            if (!Page.IsValid)
                return;

            if (string.IsNullOrEmpty(PaymentMethodList.SelectedValue))
                throw new Exception("PaymentMethod is not defined.");

            Type type = GetPaymentType();

            Payment payment = CurrentOrderGroup.OrderForms[0].Payments.AddNew(type);

            if (PaymentId > 0)
            {
                var currentPayment = CurrentPayment;
                // Copy fields
                foreach (MetaField field in currentPayment.MetaClass.MetaFields)
                {
                    // PaymentId is skipped so the new payment keeps its own identity rather than
                    // the copied one.
                    if (!field.Name.Equals("PaymentId", StringComparison.InvariantCultureIgnoreCase))
                        payment[field.Name] = currentPayment[field.Name];
                }
            }
            else
            {
                // Save changes in custom meta-data editor

                var cntx = new Dictionary<string, object>();
                // The custom control receives the payment under the editor's context key prefix
                // joined with its first language.
                cntx.Add(string.Concat(
                    MetaDataTab._MetaObjectContextKey,
                    MetaDataTab.Languages[0]), payment);

                if (MetaPlaceHolder.Controls.Count > 0 && MetaPlaceHolder.Controls[0] is IAdminTabControl)
                {
                    ((IAdminTabControl)MetaPlaceHolder.Controls[0]).SaveChanges(cntx);
                }
                else
                {
                    // Context and languages are assigned again here instead of relying on an
                    // earlier BindMetaForm call.
                    MetaDataTab.MDContext = OrderContext.MetaDataContext;
                    MetaDataTab.Languages = EPiServer.ServiceLocation.ServiceLocator.Current.GetInstance<EPiServer.DataAbstraction.ILanguageBranchRepository>().ListEnabled().Select(b => b.Culture.Name).ToArray();
                    MetaDataTab.SaveChanges(payment);
                }
            }

            string billingAddressId = CurrentOrderGroup.OrderForms[0].BillingAddressId;
            if (string.IsNullOrEmpty(billingAddressId))
                billingAddressId = _BillingAddressNameString;

            // The transaction type is written only when set, so otherwise the new payment keeps
            // its default.
            if (CurrentTransactionType.HasValue)
                payment.TransactionType = CurrentTransactionType.ToString();
            payment.BillingAddressId = billingAddressId;

            if (UseAmountControl)
                payment.Amount = decimal.Parse(tbAmount.Text, Web.Console.ManagementContext.Current.ConsoleUICulture);
            else
                payment.Amount = Amount;

            payment.PaymentMethodName = PaymentMethodList.SelectedItem.Text;
            payment.PaymentMethodId = new Guid(PaymentMethodList.SelectedValue);
            // Every payment created here starts as Pending, named after the visible text of the
            // selected list item.
            payment.Status = PaymentStatus.Pending.ToString();
        }

        /// <summary>
        /// Resolves the meta data edit tab control.
        /// </summary>
        /// <param name="paymentMethodSystemKeyword">The payment method system keyword.</param>
        /// <param name="transactionType">Type of the transaction.</param>
        /// <returns></returns>
        private string ResolveMetaDataEditTabControl(string paymentMethodSystemKeyword, string transactionType)
        {
            // Tries the transaction-specific file K/T.PaymentSelectEditTab.ascx first, then
            // K/PaymentSelectEditTab.ascx, both under this folder, for keyword K and type T. It
            // returns null when neither exists on disk.
            string editTabControlPath = "~/Apps/Order/Payments/MetaData/" + paymentMethodSystemKeyword + "/";
            string editTabControlFile = editTabControlPath + transactionType + ".PaymentSelectEditTab.ascx";

            if (System.IO.File.Exists(Server.MapPath(editTabControlFile)))
                return editTabControlFile;

            // try use default file
            editTabControlFile = editTabControlPath + "PaymentSelectEditTab.ascx";

            if (System.IO.File.Exists(Server.MapPath(editTabControlFile)))
                return editTabControlFile;

            return null;
        }

    }
}
