/*
 * Renders a hyperlink to an order in a grid cell. Page_Load sets the link text from an OrderGroup:
 * the tracking number for a PurchaseOrder, the order group id otherwise. When permission checks
 * are on, it disables the link for users without order View permission. DataBind sets the link
 * target to a client script call carrying the order group id and customer id, but only for items
 * implementing IPurchaseOrder.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Security;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;
using EPiServer.Commerce.Order;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    /// <summary>
    /// Summary description for OrderLinkFromPaymentPlan
    /// </summary>
    public partial class OrderLinkFromPaymentPlan : BaseUserControl, ICalretecListViewTemplate
    {
        #region ICalretecListViewTemplate Members

        private object _DataItem;
        public object DataItem
        {
            get { return _DataItem; }
            set { _DataItem = value; }
        }
        #endregion

        /// <summary>
        /// The link text is set whether or not permission checks are enabled. With them enabled
        /// and no order View permission, the link is disabled.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Permission is evaluated only when the security context turns checks on; otherwise
            // the link keeps its markup state.
            if (SecurityContext.Current.IsPermissionCheckEnable)
            {
                // Any result other than true disables the link, though its text is still set
                // below.
                if (PrincipalInfo.Current.IsPermitted(x => x.Order.View) != true)
                {
                    this.HyperLink1.Enabled = false;
                }
            }
			
			if (this.DataItem is OrderGroup)
			{
				OrderGroup orderGroup = (this.DataItem as OrderGroup);
				string text = orderGroup.OrderGroupId.ToString();
				// For a purchase order the tracking number replaces the id: order group 42 with
				// tracking number PO123 shows "PO123".
				PurchaseOrder purchaseOrder = orderGroup as PurchaseOrder;
				if (purchaseOrder != null)
				{
					text = purchaseOrder.TrackingNumber;
				}

				this.HyperLink1.Text = text;
			}

      }

        public override void DataBind()
        {
            base.DataBind();

            // Other items keep whatever NavigateUrl the markup supplies. The script gets the id
            // unquoted and the customer id in double quotes, both read by property name through
            // DataBinder.Eval.
            if (this.DataItem is IPurchaseOrder)
            {
                this.HyperLink1.NavigateUrl = string.Format("javascript:CSOrderClient.ViewOrder2(\"PurchaseOrder\", {0},\"{1}\");", DataBinder.Eval(this.DataItem, "OrderGroupId"), DataBinder.Eval(this.DataItem, "CustomerId"));
            }
        }

        /// <summary>
        /// Returns the column value cast to T when the column exists, else defaultValue; a DBNull
        /// value in an existing column makes the cast throw.
        /// </summary>
        private T GetSafeValueFromDataRow<T>(DataRowView row, string key, T defaultValue)
        {
            var result = (object)defaultValue;

            if (row.Row.Table.Columns.Contains(key))
            {
                result = (T)row[key];
            }

            return (T)result;
        }
    }
}
