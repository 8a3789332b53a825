/*
 * Shows the customer name and billing address of a purchase order on an order edit page. DataBind
 * takes the order from DataItem or, failing that, from the session, and then fills both labels
 * with HTML-encoded text.
 */
using System;
using System.Linq;
using System.Web;
using Mediachase.Commerce;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Shared;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation;
using Mediachase.MetaDataPlus.Configurator;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Manager;
using Mediachase.Commerce.Manager.Apps_Code.Order;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
    public class BillingAddress : MCDataBoundControl
    {
        /// <summary>
        /// Session key for the order being edited; the stored value is cast straight to
        /// PurchaseOrder, so any other type stored there throws.
        /// </summary>
        const string _OrderGroupDtoSessionKey = "CALRETEC.OrderGroup.Edit";
        const string _OrderGroupDtoSessionStateKey = "CALRETEC.OrderGroup.State.Edit";

        protected Mediachase.Commerce.Manager.Apps.Common.Design.BlockHeaderLight bhl;
        protected Label lblCustomerText;
        protected Label lblCustomer;
        protected Label Label2;
        protected Label lblAddress;
        protected Label Label3;
        protected Label Label4;

        public override void DataBind()
        {
            PurchaseOrder purchase = null;
            // A bound DataItem takes priority over the session copy.
            if (DataItem != null)
                purchase = (PurchaseOrder)DataItem;
            else if (Session[_OrderGroupDtoSessionKey] != null)
                purchase = (PurchaseOrder)Session[_OrderGroupDtoSessionKey];

            // With no order from either source, the labels are left as they were.
            if (purchase != null)
            {
                lblCustomer.Text = purchase.GetHtmlEncodedCustomerName();
                // The order's billing address: the address that its first form names as its billing
                // address (names compare without case, as in the billing address primitive).
                OrderForm form = purchase.OrderForms.Count > 0 ? purchase.OrderForms[0] : null;
                OrderAddress address = form == null ? null : purchase.OrderAddresses.ToArray().FirstOrDefault(x => string.Compare(x.Name, form.BillingAddressId, StringComparison.OrdinalIgnoreCase) == 0);
                // Empty when the order has no forms or no address matches; otherwise it is the
                // built address string, encoded because a Label writes its text into the markup as
                // is.
                lblAddress.Text = address == null ? string.Empty : HttpUtility.HtmlEncode(OrderHelper.BuildAddressString(address).ToString());
            }
        }
    }
}
