/*
 * Shows the customer of an order group in a meta form: a contact picker for a new order, otherwise
 * the encoded customer name, plus a mailto link and a profile button. LoadControlValues stores the
 * order and customer id, and takes the email from the contact or, without a contact, from the
 * first order form's billing address. OnPreRender uses the stored id and the order type to build
 * the profile button's script, which carries a way back to the order. SaveControlValues copies a
 * picked contact onto an order object while the picker is shown.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EPiServer.Commerce.Order;
using EPiServer.Security;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.MetaForm;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Security;
using Mediachase.Ibn.Web.UI;
using Mediachase.Ibn.Web.UI.MetaUIEntity.Modules;
using Mediachase.Web.Console.Common;


namespace Mediachase.Commerce.Manager.Apps.Order.CustomPrimitives
{
    public class OrderCustomer : UserControl, IFormDocumentControl
    {
        protected Label Label3;
        protected EntityDropDown CustomerDD;
        protected Label lblCustomerName;
        protected Button btnEditProfile;
        protected Label Label2;
        protected Label lblEmailAddress;

        #region Properties

        protected int OrderGroupId
        {
            get
            {
                object obj = HttpContext.Current.Items["OrderGroupId"];
                if (obj == null)
                    obj = ManagementHelper.GetIntFromQueryString("id");
                return (int)obj;
            }
        }

        /// <summary>
        /// View state keeps the customer id across postbacks for the button script in OnPreRender;
        /// it reads as empty when never set.
        /// </summary>
        private string _customerId
        {
            get
            {
                string retVal = string.Empty;
                if (ViewState["__customerId"] != null)
                    retVal = ViewState["__customerId"].ToString();
                return retVal;
            }

            set
            {
                ViewState["__customerId"] = value;
            }
        }

        #endregion

        #region Event Handlers

        protected override void OnPreRender(EventArgs e)
        {
            CustomerDD.ReadOnly = !Mediachase.Commerce.Orders.OrderGroup.CanEdit(this.OrderGroupId, PrincipalInfo.CurrentPrincipal.GetContactId());
            // Slots are {0} customer id, {1} order group id and {2} the type from OrderGroupType.
            // For example, purchase order 5 embeds CSOrderClient.ViewOrder2("PurchaseOrder",
            // 5,"<customer id>") as goBackOrder. OrderGroupType reads _order, so LoadControlValues
            // must have set it before render.
            btnEditProfile.Attributes.Add("onclick", string.Format(@"CSManagementClient.ChangeBafView('Contact', 'View', 'ObjectId={0}&goBackOrder=CSOrderClient.ViewOrder2(""{2}"", {1},""{0}"")');return false;", _customerId, this.OrderGroupId, OrderGroupType()));
            base.OnPreRender(e);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the customer data of the order.
        /// </summary>
        public void LoadControlValues(object sender)
        {
            if (sender != null)
            {
                _order = (OrderGroup)sender;
            }

            if (_order != null)
            {
                this.CustomerDD.ObjectTypes = "Contact";
                this.CustomerDD.ObjectType = "Contact";
                this.CustomerDD.ObjectId = _order.CustomerId;
                this._customerId = _order.CustomerId.ToString();
                // The order's own customer name is shown first; it is replaced below by the
                // contact's full name only when that name is blank or whitespace.
                this.lblCustomerName.Text = _order.GetHtmlEncodedCustomerName();

                CustomerContact c = CustomerContext.Current.GetContactById(_order.CustomerId);
                string retVal = string.Empty;

                if (c != null)
                {
                    retVal = c.GetHtmlEncodedEmail();

                    if (string.IsNullOrEmpty(_order.CustomerName.Trim()))
                        this.lblCustomerName.Text = c.GetHtmlEncodedFullName();

                }
                else
                {
                    // Without a contact, the profile button is disabled and the email comes from
                    // the address whose name equals the first form's BillingAddressId
                    // (case-sensitive). The indexer needs at least one order form.
                    btnEditProfile.Enabled = false;
                    var form = _order.OrderForms[0];
                    OrderAddress addr = _order.OrderAddresses.ToArray().FirstOrDefault(x => x.Name == form.BillingAddressId);
                    if (addr != null)
                    {
                        if (!string.IsNullOrEmpty(addr.Email))
                            retVal = HttpUtility.HtmlEncode(addr.Email);
                    }
                }

            
                // When neither source yields an email, the label is left unchanged.
                if (!string.IsNullOrEmpty(retVal))
                    lblEmailAddress.Text = string.Format("<a href='mailto:{0}'>{0}</a>", retVal);

                CustomerDD.Visible = OrderGroupId == 0;
                lblCustomerName.Visible = OrderGroupId != 0;
            }
        }

        public void SaveControlValues(object sender)
        {

            // A positive id loads the purchase order; zero or a negative id takes the session's
            // new order group.
            OrderGroup order = OrderGroupId > 0 ? OrderHelper.GetPurchaseOrderById(OrderGroupId) : OrderSessionManager.GetNewOrderGroupObject(0, 0);

            if (this.CustomerDD.Visible && this.CustomerDD.ObjectId != null)
            {
                order.CustomerId = new Guid(this.CustomerDD.ObjectId.ToString());
                order.CustomerName = CHelper.GetEntityTitle(this.CustomerDD.ObjectType, (PrimaryKeyId)this.CustomerDD.ObjectId);
            }
        }

        /// <summary>
        /// Only the exact PurchaseOrder type returns "PurchaseOrder", so a subclass falls through
        /// to the payment plan test; any other type returns an empty string.
        /// </summary>
        private string OrderGroupType()
        {
            if (_order.GetType() == typeof(PurchaseOrder))
                return "PurchaseOrder";
            else if (_order is EPiServer.Commerce.Order.IPaymentPlan)
                return "PaymentPlan";

            return "";
        }
        #endregion
        private OrderGroup _order;
    }
}
