/*
 * Shows the customer of an order group inside a meta form and, for a new order, lets the user pick
 * one. The form calls LoadControlValues with the order. It fills the contact picker, the name,
 * contact id and mailto link, and keeps the customer id in view state. OnPreRender later reads
 * that id to wire the profile button, and locks the picker when the current contact may not edit
 * the order. SaveControlValues copies the picked contact onto an order object only while the
 * picker is visible, which is when the order group id is zero.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Extensions;
using Mediachase.Ibn.Web.UI.MetaUIEntity.Modules;
using Mediachase.Commerce.Manager.Apps.Core.Controls;
using Mediachase.Ibn.Web.UI;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Customers;
using Mediachase.Web.Console.Interfaces;
using Mediachase.Web.Console.Common;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Security;
using Mediachase.BusinessFoundation.MetaForm;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Apps.Order.CustomPrimitives
{
    public class CartCustomer : UserControl, IFormDocumentControl
    {
        protected Label Label3;
        protected EntityDropDown CustomerDD;
        protected Label lblCustomerName;
        protected HtmlTableRow customerRow;
        protected Label Label1;
        protected Label lblCustomerId;
        protected Button btnEditProfile;
        protected Label Label2;
        protected Label lblEmailAddress;

        /// <summary>
        /// The id comes from the request items when the hosting page put it there, otherwise from
        /// the "id" query string value. Zero means an order not yet saved.
        /// </summary>
        protected int OrderGroupId
        {
            get
            {
                object obj = HttpContext.Current.Items["OrderGroupId"];
                if (obj == null)
                    obj = ManagementHelper.GetIntFromQueryString("id");
                // The unboxing cast requires the item under "OrderGroupId" to be a boxed int; any
                // other type throws InvalidCastException.
                return (int)obj;
            }
        }

        /// <summary>
        /// View state keeps the id loaded in LoadControlValues across postbacks for OnPreRender; it
        /// reads as an empty string when never set.
        /// </summary>
        private string CustomerId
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

        protected override void OnPreRender(EventArgs e)
        {
            // The picker is read-only unless OrderGroup.CanEdit allows the current principal's
            // contact to edit this order group.
            CustomerDD.ReadOnly = !Mediachase.Commerce.Orders.OrderGroup.CanEdit(this.OrderGroupId, PrincipalInfo.CurrentPrincipal.GetContactId());
            // The click script switches to the contact view for the stored id and returns false so
            // the button does not post back; an empty id yields "ObjectId=".
            btnEditProfile.Attributes.Add("onclick", "CSManagementClient.ChangeBafView('Contact', 'View', 'ObjectId=" + this.CustomerId + "');return false;");

            base.OnPreRender(e);
        }

        public void LoadControlValues(object sender)
        {
            // The cast throws for a non-null sender that is not an IOrderGroup; a null sender
            // leaves every field untouched.
            var order = (EPiServer.Commerce.Order.IOrderGroup)sender;
            if (order != null)
            {
                this.CustomerDD.ObjectTypes = "Contact";
                this.CustomerDD.ObjectType = "Contact";
                this.CustomerDD.ObjectId = order.CustomerId;
                this.CustomerId = order.CustomerId.ToString();

                // The login user name tied to the contact is preferred; when there is none the
                // name stays empty and is replaced by the contact's full name below.
                string customerName = CustomerContext.Current.GetUserForContactId(new PrimaryKeyId(order.CustomerId))?.UserName ?? string.Empty;
                lblCustomerName.Text = customerName;

                var customer = CustomerContext.Current.GetContactById(order.CustomerId);
                if (customer != null)
                {
                    lblCustomerId.Text = customer.PrimaryKeyId.Value.ToString();
                    var email = customer.GetHtmlEncodedEmail();
                    lblEmailAddress.Text = "<a href='mailto:" + email + "'>" + email + "</a>";
                    if (string.IsNullOrEmpty(customerName))
                        lblCustomerName.Text = customer.GetHtmlEncodedFullName();
                }
                else
                {
                    // Without a contact record the customer row is hidden instead of showing empty
                    // id and email labels.
                    customerRow.Style.Add(HtmlTextWriterStyle.Display, "none");
                }


                // Saved orders (id non-zero) show the name as plain text; only a new order (id
                // zero) shows the picker, and SaveControlValues writes only while the picker is
                // visible.
                CustomerDD.Visible = OrderGroupId == 0;
                lblCustomerName.Visible = OrderGroupId != 0;
            }
        }

        public void SaveControlValues(object sender)
        {
            // A positive id loads the purchase order; zero or a negative id takes the new order
            // group held by the session manager.
            OrderGroup order = OrderGroupId > 0 ? OrderHelper.GetPurchaseOrderById(OrderGroupId) : OrderSessionManager.GetNewOrderGroupObject(0,0);
            if (this.CustomerDD.Visible && this.CustomerDD.ObjectId != null)
            {
                // The picker's object id must format as a Guid string, otherwise the Guid
                // constructor throws FormatException.
                order.CustomerId = new Guid(this.CustomerDD.ObjectId.ToString());
                order.CustomerName = CHelper.GetEntityTitle(this.CustomerDD.ObjectType, (PrimaryKeyId)this.CustomerDD.ObjectId);
            }
        }

    }
}
