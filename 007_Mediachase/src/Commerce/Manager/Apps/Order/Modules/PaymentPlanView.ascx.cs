/*
 * Shows a payment plan's status, billing currency and HTML-encoded customer name. The plan comes
 * from the bound DataItem or, when that is null, from a session entry; if neither is set, the
 * labels stay unchanged.
 */
using System;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
    public partial class PaymentPlanView : MCDataBoundControl
    {
        /// <summary>
        /// Session fallback used when no DataItem is bound; its value must be a PaymentPlan or the
        /// cast throws.
        /// </summary>
        const string _OrderGroupDtoSessionKey = "CALRETEC.OrderGroup.Edit";

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public override void DataBind()
        {
            PaymentPlan orderGroup = null;

            if (DataItem != null)
                orderGroup = (PaymentPlan)DataItem;
            else if (Session[_OrderGroupDtoSessionKey] != null)
                orderGroup = (PaymentPlan)Session[_OrderGroupDtoSessionKey];

            if (orderGroup != null)
            {
                lblStatus.Text = orderGroup.Status;
                lblCurrency.Text = orderGroup.BillingCurrency;
                lblCustomer.Text = orderGroup.GetHtmlEncodedCustomerName();
            }
        }
    }
}
