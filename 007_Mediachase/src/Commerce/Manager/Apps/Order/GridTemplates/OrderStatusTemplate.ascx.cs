/*
 * Shows an order group's status text, plus any return-related extra statuses, in a grid cell.
 * Page_Load asks OrderStatusManager for the group's status and looks up its text in the
 * OrderStrings global resources. For a purchase order it also collects texts for awaiting stock
 * returns and for completable returns. If any apply, they appear in parentheses in a second label,
 * whose container div is made visible.
 */
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    /// <summary>
    /// Summary description for OrderStatusTemplate
    /// </summary>
    public partial class OrderStatusTemplate : BaseUserControl, ICalretecListViewTemplate
    {
        #region ICalretecListViewTemplate Members

        private object _DataItem;
        public object DataItem
        {
            get { return _DataItem; }
            set { _DataItem = value; }
        }
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // Choose the right status
            string orderStatus = DataItem is System.Data.DataRowView ? "" : "[undefined]";
            string additionalStatuses = string.Empty;
            // At this point orderStatus is empty for a DataRowView and "[undefined]" for any other
            // item; only an IOrderGroup replaces it.
            var orderGroup = DataItem as IOrderGroup;

            if (orderGroup != null)
            {
                OrderStatus status = OrderStatusManager.GetOrderGroupStatus(orderGroup);
                // The resource key is the enum type name, an underscore and the status value's
                // name.
                orderStatus = (string)GetGlobalResourceObject("OrderStrings", typeof(OrderStatus).Name + "_" + status);

                var statusResultList = new List<string>();

                var purchaseOrder = orderGroup as IPurchaseOrder;
                if (purchaseOrder != null)
                {
                    if (purchaseOrder.HasAwaitingStockReturns())
                    {
                        statusResultList.Add((string)GetGlobalResourceObject("OrderStrings", "OrderStatus_HaveAwaitingStockReturns"));
                    }
                    if (purchaseOrder.HasAwaitingReturnCompletable())
                    {
                        statusResultList.Add((string)GetGlobalResourceObject("OrderStrings", "OrderStatus_HaveAwaitingReturnCompletable"));
                    }

                    // With no flagged returns, additionalStatuses stays empty and the second label
                    // is left hidden.
                    if (statusResultList.Count() > 0)
                    {
                        // With both flags set, the text reads "(first,second)": the items are
                        // joined by a comma with no space.
                        additionalStatuses = "(" + string.Join(",", statusResultList.ToArray()) + ")";
                    }
                }
            }

            label1.Text = orderStatus;

            if (!String.IsNullOrEmpty(additionalStatuses))
            {
                // The div is only ever made visible here, so without extra statuses its visibility
                // comes from the markup.
                divAdditionalStatus.Visible = true;
                label2.Text = additionalStatuses;
            }
        }
    }
}
