/*
 * Summarizes an order header: number, total with currency, localized status and customer name,
 * plus a link to the parent order for purchase orders. The view id from the query string decides
 * whether DataItem is read as a PaymentPlan or a PurchaseOrder. Any other view leaves the labels
 * unset. Before that, a TableCell parent gets a light background to highlight the block.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Search;
using Mediachase.BusinessFoundation;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	/// <summary>
	/// Shows some short information about order.
	/// </summary>
	public partial class ShortInfo : MCDataBoundControl
	{
		#region Event Handlers
		protected void Page_Load(object sender, EventArgs e)
		{
		}
		#endregion

        #region Public Methods
        /// <summary>
        /// Data Bind ovveride
        /// </summary>
        public override void DataBind()
        {
            // highlite this section for better visual view for user
            // for this we need to change tabledcell style
            if (Parent is TableCell)
            {
                (Parent as TableCell).Style.Add(HtmlTextWriterStyle.BackgroundColor, "#f8f8f8");
            }


            // Payment plans show OrderGroupId as the number, while purchase orders below show
            // TrackingNumber.
            if (ManagementHelper.GetViewIdFromQueryString().Equals("PaymentPlan-ObjectView"))
            {
                // Get payment plan
                Mediachase.Commerce.Orders.PaymentPlan pp = null;

                if (DataItem != null)
                {
                    // This should be PaymentPlan
                    pp = (PaymentPlan)DataItem;
                }

                // Fill fields
                if (pp != null)
                {
                    this.lblOrderNo.Text = pp.OrderGroupId.ToString();
                    // Money pairs the total with a Currency built from the billing currency code,
                    // so the text is formatted for that currency.
                    this.lblTotal.Text = new Money(pp.Total, new Currency(pp.BillingCurrency)).ToString();
                    // Status text comes from the OrderStrings resource, keyed as the OrderStatus
                    // type name, an underscore and the status. For example, status "Completed"
                    // looks up "OrderStatus_Completed".
                    this.lblStatus.Text = (string)this.GetGlobalResourceObject("OrderStrings", typeof(OrderStatus).Name + "_" + pp.Status);
                    this.lblCustomer.Text = pp.GetHtmlEncodedCustomerName();
                }
            }
            else if (ManagementHelper.GetViewIdFromQueryString().Equals("PurchaseOrder-ObjectView"))
            {
                // Get purchase order
                PurchaseOrder po = null;

                if (DataItem != null)
                {
                    // This should be PurchaseOrder
                    po = (PurchaseOrder)DataItem;
                }

                // Fill fields
                if (po != null)
                {
                    this.lblOrderNo.Text = po.TrackingNumber;
                    this.lblTotal.Text = new Money(po.Total, new Currency(po.BillingCurrency)).ToString();
                    this.lblStatus.Text = (string)this.GetGlobalResourceObject("OrderStrings", typeof(OrderStatus).Name + "_" + po.Status);
                    this.lblCustomer.Text = po.GetHtmlEncodedCustomerName();

                    // A ParentOrderGroupId of 0 means there is no parent. Otherwise the parent is
                    // looked up first as a purchase order and then as a payment plan, and
                    // cellParentOrder is shown only if one is found.
                    if (po.ParentOrderGroupId != 0)
                    {
                        OrderGroup order = OrderContext.Current.Get<PurchaseOrder>(po.ParentOrderGroupId);
                        if (order != null)
                        {
                            this.cellParentOrder.Visible = true;
                            // The link runs a client-side script with the order type, id and
                            // customer id instead of navigating to a URL.
                            this.linkParentOrder.NavigateUrl = String.Format("javascript:CSOrderClient.ViewOrder2(\"PurchaseOrder\", {0},\"{1}\");", order.OrderGroupId, order.CustomerId);
                            this.linkParentOrder.Text = ((PurchaseOrder)order).TrackingNumber;
                        }
                        else
                        {
                            order = OrderContext.Current.Get<PaymentPlan>(po.ParentOrderGroupId);
                            if (order != null)
                            {
                                this.cellParentOrder.Visible = true;
                                this.linkParentOrder.NavigateUrl = String.Format("javascript:CSOrderClient.ViewOrder2(\"PaymentPlan\", {0},\"{1}\");", order.OrderGroupId, order.CustomerId);
                                // A payment-plan parent is labelled with its OrderGroupId, since
                                // no tracking number is used for it.
                                this.linkParentOrder.Text = "Payment plan " + ((PaymentPlan)order).OrderGroupId.ToString();
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
