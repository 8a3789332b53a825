/*
 * Shows, in a grid cell, the discount names for a bound line item. DataBind runs the base binding,
 * then, if DataItem is a LineItem, asks OrderHelper for the names using the item and its Parent,
 * and writes them to lblDiscountNames.
 */
using System;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    public partial class DiscountNamesTemplate : BaseUserControl, ICalretecListViewTemplate
    {
        #region Private variables

        private object _DataItem;

        #endregion

        #region Events Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        #endregion

        #region Public Propperties
        public object DataItem
        {
            set { _DataItem = value; }
            get { return _DataItem; }
        }

        public override void DataBind()
        {
            base.DataBind();

            // now get the thing that is the parent
            string names = string.Empty;
            LineItem li = DataItem as LineItem;
            if (li != null)
            {
                names = OrderHelper.GetDiscountNamesList(li.Parent, li);
            }

            // The label is always overwritten, so an item that is not a LineItem yields an empty
            // label rather than earlier text.
            lblDiscountNames.Text = names;
        }
        #endregion
    }
}
