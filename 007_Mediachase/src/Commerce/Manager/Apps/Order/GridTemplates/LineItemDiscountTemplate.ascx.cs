/*
 * Renders a line item's discount as formatted money in a grid cell. DataBind accepts a LineItem,
 * whose currency comes from the BillingCurrency two parent levels up, or a DataRowView, whose
 * BillingCurrency and LineItemDiscountAmount columns are read through GetSafeValueFromDataRow. Any
 * other item shows a zero amount, and its empty currency is passed to
 * CreateMoneyWithDefaultCurrencyFallback.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
	/// <summary>
	/// Summary description for LineItemDiscountTemplate
	/// </summary>
	public partial class LineItemDiscountTemplate : BaseUserControl, ICalretecListViewTemplate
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
        /// Nothing happens on load; the label is filled only when DataBind is called.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public override void DataBind()
        {
            base.DataBind();

            var lineItem = DataItem as LineItem;
            Decimal discount = 0;
            Currency currency = Currency.Empty;

            if (lineItem != null)
            {
                // Parent.Parent must be non-null, or a NullReferenceException is thrown here.
                currency = new Currency(lineItem.Parent.Parent.BillingCurrency);
                discount = lineItem.LineItemDiscountAmount;
            }
            else if (DataItem is DataRowView)
            {
                var orderGrouplineItem = DataItem as DataRowView;
                // A missing BillingCurrency column gives an empty currency code.
                currency = new Currency(GetSafeValueFromDataRow(orderGrouplineItem, "BillingCurrency", string.Empty));
                discount = GetSafeValueFromDataRow(orderGrouplineItem, "LineItemDiscountAmount", decimal.Zero);
            }

            var money = Money.CreateMoneyWithDefaultCurrencyFallback(discount, currency);

            label1.Text = money.ToString();
        }

        /// <summary>
        /// Returns row[key] cast to T when the row's table has a column named key, otherwise
        /// defaultValue. The cast unboxes, so a DBNull or a differently typed value in an existing
        /// column throws InvalidCastException rather than returning the default.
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
