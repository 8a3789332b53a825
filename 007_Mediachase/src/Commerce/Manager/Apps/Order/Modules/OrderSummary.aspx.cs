/*
 * Shows a read-only summary of one order group: a shopping cart, payment plan or purchase order,
 * chosen by the ClassName query-string value and loaded by OrderGroupId. Page_Load binds only on
 * the first request. BindData fills the customer labels, then copies line items and payments into
 * in-memory DataTables that feed the grids. It ends by calling BindReturnsData with the same
 * order, which lists active return forms for purchase orders and hides the return section for
 * anything else.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using EPiServer.Commerce.Catalog.ContentTypes;
using EPiServer.Commerce.Catalog.Linking;
using EPiServer.Business.Commerce;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Order.Internal;
using EPiServer.Core;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Marketing;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Pricing;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Shared;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Objects;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
    public class OrderSummary : CartBaseUserControl
    {
        /// <summary>
        /// Static, so every instance of the control shares it; the service locator resolves the
        /// calculator when Service is first read.
        /// </summary>
        private static Injected<ILineItemCalculator> _lineItemCalculator;

        protected System.Web.UI.WebControls.Label InfoLabel;
        protected System.Web.UI.WebControls.Label OrderGroupIdLabel;
        protected System.Web.UI.WebControls.Label OrderIdLabel;
        protected System.Web.UI.WebControls.Label CustomerLabel;
        protected System.Web.UI.WebControls.Label CustomerEmail;
        protected System.Web.UI.WebControls.Label CustomerPhone;
        protected System.Web.UI.WebControls.DataGrid MainGrid;
        protected System.Web.UI.HtmlControls.HtmlGenericControl PaymentsHeader;
        protected System.Web.UI.WebControls.DataGrid PaymentsGrid;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ReturnHeader;
        protected System.Web.UI.WebControls.DataGrid ReturnGrid;
        protected System.Web.UI.WebControls.Button CancelButton;

        /// <summary>
        /// The raw query-string value, or null when the parameter is absent; null and any
        /// unrecognised value fall through to the PurchaseOrder branch in BindData.
        /// </summary>
        protected string ClassName
        {
            get
            {
                return Request.QueryString["ClassName"];
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Cleared on every request, so the lock message set in BindData shows only on the
            // initial render, not after postbacks.
            InfoLabel.Text = String.Empty;
            // The cancel button closes the enclosing frame on the client side and does not post
            // back for a server-side cancel.
            CancelButton.OnClientClick = Mediachase.BusinessFoundation.CommandHandler.GetCloseOpenedFrameScript(Page, String.Empty, false, true);

            // Postbacks keep the grids and labels from view state instead of reloading the order.
            if (!IsPostBack)
            {
                BindData();
            }
        }

        private void BindData()
        {
            #region Setup DataTables

            // Total holds the rounded discounted price minus the rounded order-level discount.
            // This differs from the return table, which uses the extended price.
            DataTable itemsTable = new DataTable { Locale = CultureInfo.InvariantCulture };
            itemsTable.Columns.Add(new DataColumn("OrderFormId", typeof(Int32)));
            itemsTable.Columns.Add(new DataColumn("LineItemId", typeof(Int32)));
            itemsTable.Columns.Add(new DataColumn("Code", typeof(String)));
            itemsTable.Columns.Add(new DataColumn("DisplayName", typeof(String)));
            itemsTable.Columns.Add(new DataColumn("Quantity", typeof(decimal)));
            itemsTable.Columns.Add(new DataColumn("Price", typeof(decimal)));
            itemsTable.Columns.Add(new DataColumn("ItemLevelDiscount", typeof(decimal)));
            itemsTable.Columns.Add(new DataColumn("OrderLevelDiscount", typeof(decimal)));
            itemsTable.Columns.Add(new DataColumn("Total", typeof(decimal)));

            DataTable paymentTable = new DataTable { Locale = CultureInfo.InvariantCulture };
            paymentTable.Columns.Add(new DataColumn("OrderFormId", typeof(Int32)));
            paymentTable.Columns.Add(new DataColumn("PaymentMethodName", typeof(String)));
            paymentTable.Columns.Add(new DataColumn("TransactionType", typeof(String)));
            paymentTable.Columns.Add(new DataColumn("TransactionID", typeof(String)));
            paymentTable.Columns.Add(new DataColumn("Amount", typeof(decimal)));
            paymentTable.Columns.Add(new DataColumn("Status", typeof(String)));

            #endregion

            EPiServer.Commerce.Order.IOrderGroup cart;
            switch (ClassName)
            {
                case "ShoppingCart":
                    // With serialized carts enabled, the cart is loaded as an ICart through the
                    // order repository; otherwise OrderHelper supplies it by id.
                    if (FeatureSwitch.Service.IsSerializedCartsEnabled())
                    {
                        cart = OrderRepository.Service.Load<EPiServer.Commerce.Order.ICart>(OrderGroupId);
                    }
                    else
                    {
                        cart = OrderHelper.GetShoppingCartById(OrderGroupId);
                    }
                    break;
                case "PaymentPlan":
                    cart = OrderContext.Current.Get<PaymentPlan>(OrderGroupId);
                    break;
                default:
                    cart = OrderContext.Current.Get<PurchaseOrder>(OrderGroupId);
                    break;
            }
            // An unknown id leaves every label empty and the grids unbound.
            if (cart == null)
                return;
            
            OrderGroupIdLabel.Text = cart.OrderLink.OrderGroupId.ToString();

            // Customer Info
            var customer = CustomerContext.Current.GetContactById(cart.CustomerId);
            var name = string.Empty;
            var email = string.Empty;
            var phone = string.Empty;
            // A known contact supplies name and email, and the phone stays empty. Otherwise email
            // and phone come from the billing address of the first payment on the first form, and
            // the name stays empty.
            if(customer != null)
            {
                name = customer.FullName;
                email = customer.Email;
            }
            else
            {
                // FirstOrDefault yields null when the form has no payments, and the
                // null-conditional then leaves billingAddress null.
                var payment = cart.GetFirstForm().Payments.FirstOrDefault();
                var billingAddress = payment?.BillingAddress;
                if(billingAddress != null)
                {
                    email = billingAddress.Email;
                    phone = billingAddress.DaytimePhoneNumber;
                }
            }

            // Label writes Text into the page as-is, so customer-entered values are HTML-encoded
            // first.
            CustomerLabel.Text = name.ToHtmlEncoded();
            CustomerEmail.Text = email.ToHtmlEncoded();
            CustomerPhone.Text = phone.ToHtmlEncoded();

            var hasGiftCardLineItem = false;
            // Return forms are skipped here because BindReturnsData lists them.
            foreach (var form in cart.Forms.Where(x => x.Name != OrderForm.ReturnName))
            {
                foreach (var item in form.GetAllLineItems())
                {
                    // Both discounts are rounded to the order currency so the grid columns and
                    // Total use the same rounded figures.
                    var itemLevelDiscount = cart.Currency.Round(item.GetEntryDiscountValue());
                    var orderLevelDiscount = cart.Currency.Round(item.GetOrderDiscountValue());
                    var row = itemsTable.NewRow();
                    row["OrderFormId"] = form.OrderFormId;
                    row["LineItemId"] = item.LineItemId;
                    row["Code"] = item.Code;
                    row["DisplayName"] = item.DisplayName;
                    row["Quantity"] = item.Quantity;
                    row["Price"] = item.PlacedPrice;
                    row["ItemLevelDiscount"] = itemLevelDiscount;
                    row["OrderLevelDiscount"] = orderLevelDiscount;
                    // Example: the calculator returns 95.004, which rounds to 95.00, and the
                    // order-level discount of 3.333 rounds to 3.33, so Total is 91.67.
                    row["Total"] = _lineItemCalculator.Service.GetDiscountedPrice(item, cart.Currency).Round().Amount - orderLevelDiscount;
                    itemsTable.Rows.Add(row);
                    // The flag is set only by a form with a negative OrderFormId that holds at
                    // least one line item. It later hides the first items-grid column.
                    if (!hasGiftCardLineItem && form.OrderFormId < 0)
                    {
                        hasGiftCardLineItem = true;
                    }
                }

                foreach (var payment in form.Payments)
                {
                    var row = paymentTable.NewRow();

                    row["OrderFormId"] = form.OrderFormId;
                    row["PaymentMethodName"] = payment.PaymentMethodName;
                    row["TransactionType"] = payment.TransactionType;
                    row["TransactionID"] = payment.TransactionID;
                    row["Amount"] = payment.Amount;
                    row["Status"] = payment.Status;

                    paymentTable.Rows.Add(row);
                }

                // Both outcomes below exit the loop, so items, payments and the gift-card flag
                // come from the first non-return form only.
                var principalInfo = PrincipalInfo.CurrentPrincipal;
                Guid currentCustomerId = principalInfo.GetContactId();
                Guid? editingCustomerId;
                // No message is shown when the order is not in edit mode or when the current
                // user's contact is the one editing it.
                if (!OrderHelper.IsPurchaseOrderInEditMode(cart.OrderLink.OrderGroupId, out editingCustomerId) ||
                    editingCustomerId == currentCustomerId)
                    break;

                InfoLabel.Text = "The order is locked";
                InfoLabel.Visible = true;
                break;
            }
            
            MainGrid.DataSource = itemsTable;
            MainGrid.DataBind();

            // The column visibility is set after DataBind and applies to the rendered grid.
            MainGrid.Columns[0].Visible = !hasGiftCardLineItem;

            // With no payments, both the payments grid and its header are hidden rather than
            // showing an empty grid.
            if(paymentTable.Rows.Count > 0)
            {
                PaymentsGrid.DataSource = paymentTable;
                PaymentsGrid.DataBind();
            }
            else
            {
                PaymentsGrid.Visible = false;
                PaymentsHeader.Visible = false;
            }
            
            BindReturnsData(cart);
        }

        private void BindReturnsData(EPiServer.Commerce.Order.IOrderGroup order)
        {
            // Carts and payment plans are not IPurchaseOrder, so they have no return section.
            var purchaseOrder = order as EPiServer.Commerce.Order.IPurchaseOrder;
            if (purchaseOrder == null)
            {
                ReturnGrid.Visible = false;
                ReturnHeader.Visible = false;
                return;
            }
            // The columns match the items table in BindData, but Quantity here holds the returned
            // quantity, not the ordered one.
            DataTable itemsTable = new DataTable { Locale = CultureInfo.InvariantCulture };
            itemsTable.Columns.Add(new DataColumn("OrderFormId", typeof(Int32)));
            itemsTable.Columns.Add(new DataColumn("LineItemId", typeof(Int32)));
            itemsTable.Columns.Add(new DataColumn("Code", typeof(String)));
            itemsTable.Columns.Add(new DataColumn("DisplayName", typeof(String)));
            itemsTable.Columns.Add(new DataColumn("Quantity", typeof(decimal)));
            itemsTable.Columns.Add(new DataColumn("Price", typeof(decimal)));
            itemsTable.Columns.Add(new DataColumn("ItemLevelDiscount", typeof(decimal)));
            itemsTable.Columns.Add(new DataColumn("OrderLevelDiscount", typeof(decimal)));
            itemsTable.Columns.Add(new DataColumn("Total", typeof(decimal)));

            // The order number label is filled only for purchase orders, so it stays empty for
            // carts and payment plans.
            OrderIdLabel.Text = purchaseOrder.OrderNumber;
            var currency = order.Currency;
            foreach (var returnForm in purchaseOrder.GetActiveReturnForms())
            {
                foreach (var item in returnForm.GetAllLineItems())
                {
                    // The entry and order discount totals for the whole line are read through
                    // ILineItemDiscountAmount.
                    var amount = item as ILineItemDiscountAmount;
                    var row = itemsTable.NewRow();
                    row["OrderFormId"] = returnForm.OrderFormId;
                    row["LineItemId"] = item.LineItemId;
                    row["Code"] = item.Code;
                    row["DisplayName"] = item.DisplayName;
                    row["Quantity"] = item.ReturnQuantity;
                    row["Price"] = item.PlacedPrice;
                    // The line's discount is spread per unit, rounded, then scaled by the returned
                    // quantity. Example: EntryAmount 10 over Quantity 3 gives 3.33, and with
                    // ReturnQuantity 2 the discount is 6.66.
                    row["ItemLevelDiscount"] = (currency.Round(amount.EntryAmount / item.Quantity)) * item.ReturnQuantity;
                    row["OrderLevelDiscount"] = (currency.Round(amount.OrderAmount / item.Quantity)) * item.ReturnQuantity;
                    // Total is the return line's extended price in the order currency, not the
                    // price minus discounts used in the main grid.
                    row["Total"] = item.GetExtendedPrice(currency).Amount;
                    itemsTable.Rows.Add(row);
                }
            }
            
            // When no return items exist, the return grid and its header are hidden together.
            if(itemsTable.Rows.Count > 0)
            {
                ReturnGrid.DataSource = itemsTable;
                ReturnGrid.DataBind();
            }
            else
            {
                ReturnGrid.Visible = false;
                ReturnHeader.Visible = false;
            }
        }
    }
}
